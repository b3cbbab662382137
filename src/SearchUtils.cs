/*
 * Static helpers that find Unity objects, either among everything Object.FindObjectsOfType returns
 * or within a Transform hierarchy. Scripts match through System.Type.IsInstanceOfType, so
 * subclasses and implemented interfaces of the given type also match. GameObjects match by exact
 * name or by CompareTag. The hierarchy searches walk children by Transform enumeration and
 * recursion, and they differ in whether the starting Transform itself is tested. Single-result
 * methods return the first hit or null, and array methods return an empty array when nothing
 * matches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SearchUtils
{
	public SearchUtils ()
	{
	}
	
	/// <summary>
	/// MonoBehaviours are searched before ScriptableObjects, so when both kinds match, a
	/// MonoBehaviour is returned. Within a kind, the first match in FindObjectsOfType order wins.
	/// </summary>
	public static Object FindScriptOfType (System.Type type)
	{
		Object[] objects;
		objects = Object.FindObjectsOfType (typeof(MonoBehaviour));
		foreach (MonoBehaviour behaviour in objects) {
			if (type.IsInstanceOfType (behaviour)) {
				return behaviour;
			}
		
		}
		
		objects = Object.FindObjectsOfType (typeof(ScriptableObject));
		foreach (ScriptableObject scriptable in objects) {
			if (type.IsInstanceOfType (scriptable)) {
				return scriptable;
			}
		
		}
		
		return null;
	}
	
	/// <summary>
	/// Results keep the same order as FindScriptOfType: all matching MonoBehaviours first, then all
	/// matching ScriptableObjects.
	/// </summary>
	public static Object[] FindScriptsOfType (System.Type type)
	{
		ArrayList scriptsArrayList;
		scriptsArrayList = new ArrayList ();
		Object[] objects;
		objects = Object.FindObjectsOfType (typeof(MonoBehaviour));
		foreach (MonoBehaviour behaviour in objects) {
			if (type.IsInstanceOfType (behaviour)) {
				scriptsArrayList.Add (behaviour);
			}
		
		}
		
		objects = Object.FindObjectsOfType (typeof(ScriptableObject));
		foreach (ScriptableObject scriptable in objects) {
			if (type.IsInstanceOfType (scriptable)) {
				scriptsArrayList.Add (scriptable);
			}
		
		}
		
		// ToArray with typeof(Object) builds a true Object[], so the as cast does not yield null;
		// with no matches the array has length zero.
		return scriptsArrayList.ToArray (typeof(Object)) as Object[];
	}
	
	public static GameObject FindObjectWithName (string name)
	{
		Object[] objects;
		objects = Object.FindObjectsOfType (typeof(GameObject));
		foreach (GameObject go in objects) {
			// Plain string equality, so the match is case-sensitive and covers the whole name
			// only.
			if (go.name == name) {
				return go;
			}
		
		}
		
		return null;
	}
	
	public static GameObject[] FindObjectsWithName (string name)
	{
		Object[] objects;
		objects = Object.FindObjectsOfType (typeof(GameObject));
		ArrayList goArrayList;
		goArrayList = new ArrayList ();
		foreach (GameObject go in objects) {
			if (go.name == name) {
				goArrayList.Add (go);
			}
		
		}
		
		return goArrayList.ToArray (typeof(GameObject)) as GameObject[];
	}
	
	public static GameObject FindObjectWithTag (string tag)
	{
		Object[] objects;
		objects = Object.FindObjectsOfType (typeof(GameObject));
		foreach (GameObject go in objects) {
			if (go.CompareTag (tag)) {
				return go;
			}
		
		}
		
		return null;
	}
	
	public static GameObject[] FindObjectsWithTag (string tag)
	{
		Object[] objects;
		objects = Object.FindObjectsOfType (typeof(GameObject));
		ArrayList goArrayList;
		goArrayList = new ArrayList ();
		foreach (GameObject go in objects) {
			if (go.CompareTag (tag)) {
				goArrayList.Add (go);
			}
		
		}
		
		return goArrayList.ToArray (typeof(GameObject)) as GameObject[];
	}
	
	/// <summary>
	/// The parent itself is not tested. Every direct child's components are checked first, then the
	/// search recurses child by child, so a direct child beats any deeper match. For grandchildren
	/// A1 under A and B1 under B, A1 wins because A's subtree is searched first.
	/// </summary>
	public static MonoBehaviour FindChildScriptOfType (Transform parent, System.Type type)
	{
		foreach (Transform child in parent) {
			Component[] components;
			components = child.gameObject.GetComponents (typeof(MonoBehaviour));
			foreach (Component component in components) {
				MonoBehaviour behaviour;
				behaviour = (MonoBehaviour)component;
				if (type.IsInstanceOfType (behaviour)) {
					return behaviour;
				}
			
			}
		
		}
		
		foreach (Transform child in parent) {
			MonoBehaviour behaviour;
			behaviour = FindChildScriptOfType (child, type);
			if (behaviour != null) {
				return behaviour;
			}
		
		}
		
		return null;
	}
	
	/// <summary>
	/// Appends matching components of parent and then of each descendant, depth-first in pre-order,
	/// into the list shared by the public overload.
	/// </summary>
	private static void FindChildrenScriptsOfType (Transform parent, System.Type type, List<MonoBehaviour> scripts)
	{
		Component[] components;
		components = parent.gameObject.GetComponents (typeof(MonoBehaviour));
		foreach (Component component in components) {
			MonoBehaviour behaviour;
			behaviour = (MonoBehaviour)component;
			if (type.IsInstanceOfType (behaviour)) {
				scripts.Add (behaviour);
			}
		
		}
		
		foreach (Transform child in parent) {
			FindChildrenScriptsOfType (child, type, scripts);
		}
	}
	
	public static MonoBehaviour[] FindChildrenScriptsOfType (Transform parent, System.Type type)
	{
		List<MonoBehaviour> scriptsList;
		scriptsList = new List<MonoBehaviour> ();
		Component[] components;
		components = parent.gameObject.GetComponents (typeof(MonoBehaviour));
		foreach (Component component in components) {
			MonoBehaviour behaviour;
			behaviour = (MonoBehaviour)component;
			if (type.IsInstanceOfType (behaviour)) {
				scriptsList.Add (behaviour);
			}
		
		}
		
		// The parent's own components were tested first, so unlike FindChildScriptOfType this
		// result can include scripts on parent.
		foreach (Transform child in parent) {
			FindChildrenScriptsOfType (child, type, scriptsList);
		}
		
		return scriptsList.ToArray ();
	}
	
	/// <summary>
	/// Tests parent itself before its descendants, depth-first, and returns the first tagged
	/// GameObject.
	/// </summary>
	public static GameObject FindChildWithTag (Transform parent, string tag)
	{
		if (parent.gameObject.CompareTag (tag)) {
			return parent.gameObject;
		}
		
		foreach (Transform child in parent) {
			GameObject foundObject;
			foundObject = FindChildWithTag (child, tag);
			if (foundObject != null) {
				return foundObject;
			}
		
		}
		
		return null;
	}
}
