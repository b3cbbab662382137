/*
 * Holds seven integer player attributes indexed by PlayerAttributeID, either read from PlayerPrefs
 * under keys built from a profile prefix or filled from given values. Update and UpdateWith hand
 * an instance to each script that SearchUtils.FindScriptsOfType reports as an
 * IPlayerAttributesOwner, and those scripts read values through GetAttribute or Speed.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerAttributes {

    public const int AttributeMaxValue = 20;
    public const int MaxUpgrades = 80;
    private readonly int[] _attributes;
    private readonly string _profilePrefix;

    public PlayerAttributes( string profilePrefix ) {
        _profilePrefix = profilePrefix;

        // Allocate memory
        _attributes = new int[7];

        // Initialize attributes
        for ( var i = 0; i < _attributes.Length; i++ ) {
            // Keys have the form prefix + "ATTR_" + enum member name, and an absent key reads as
            // 0.
            var attribName = GetKeyName((PlayerAttributeID) i);
            _attributes[i] = PlayerPrefs.GetInt( attribName, 0 );
        }
    }

    public PlayerAttributes( params int[] attr ) {
        // Allocate memory
        _attributes = new int[7];

        // Copy attributes.
        var count = Mathf.Min( _attributes.Length, attr.Length );
        // Copies at most seven values: with three arguments the rest stay 0, and arguments past
        // the seventh are dropped.
        for ( var i = 0; i < count; i++ ) {
            _attributes[i] = attr[i];
        }
    }

    public int Speed {
        get { return GetAttribute( PlayerAttributeID.Speed, 0 ); }
    }

    public void Save() {
        for ( var i = 0; i < _attributes.Length; i++ ) {
            var attribName = GetKeyName((PlayerAttributeID) i);
            PlayerPrefs.SetInt( attribName, _attributes[i] );
        }
    }

    /// <summary>
    /// Unlike SetAttribute, this writes the zeros to PlayerPrefs at once rather than waiting for
    /// Save.
    /// </summary>
    public void Reset() {
        for ( var i = 0; i < _attributes.Length; i++ ) {
            var attribName = GetKeyName((PlayerAttributeID) i);
            _attributes[i] = 0;
            PlayerPrefs.SetInt( attribName, 0 );
        }
    }

    public static void UpdateWith( PlayerAttributes pa ) {
        // Search any game object with a component that implements IPlayerAttributesOwner;
        var list = SearchUtils.FindScriptsOfType(typeof(IPlayerAttributesOwner));
        foreach ( IPlayerAttributesOwner po in list ) {
            po.UpdatePlayerAttributes(pa);
        }
    }

    public void Update() {
        UpdateWith(this);
    }

    private string GetKeyName( PlayerAttributeID id ) {
        return string.Format("{0}ATTR_{1}", _profilePrefix, Enum.GetName(typeof(PlayerAttributeID), id));
    }

    public int GetAttribute( PlayerAttributeID id, int defValue ) {
        // An id at or past LastElement has no slot, so the caller's default is returned instead.
        if ( id >= PlayerAttributeID.LastElement ) {
            return defValue;
        }
        return _attributes[(int)id];
    }

    public void SetAttribute( PlayerAttributeID id, int value ) {
        if ( id >= PlayerAttributeID.LastElement ) {
            return;
        }
        _attributes[(int)id] = value;
    }

    /// <summary>
    /// Clamps level into the array's index range, so the last entry serves every higher level:
    /// level 5 over three entries returns entry 2, and level -1 returns entry 0.
    /// </summary>
    public static T Get<T>( int level, T[] attributes ) {
        level = Mathf.Min(level, attributes.Length - 1);
        level = Mathf.Max(level, 0);
        return attributes[level];
    }

}
