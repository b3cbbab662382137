/*
 * Swaps each waterfall part between two child cells. At start every second cell is hidden. When
 * the player enters a part, the cells swap and the part is shortened in proportion to the player's
 * height; leaving restores the full length and the first cell.
 */
using UnityEngine;

public class WaterfallController : MonoBehaviour
{
    public GameObject[] WaterFallParts;
    private GameObject _playerController;

    public float LocalScaleZWaterfallPlane;
    public float LocalPositionYWaterfallPlane;

    private float[] scaleDelta;

    private void Start()
    {
        scaleDelta = new float[WaterFallParts.Length];

        foreach (GameObject t in WaterFallParts)
        {
            Transform partTransform = t.GetComponentInChildren<Transform>();
            Transform cell1 = partTransform.GetChild(1);

            cell1.gameObject.SetActiveRecursively(false);
        }

        _playerController = GameObject.Find("Player");
    }

    private void Update()
    {
       

    }


    public void ActiveAnimation(int  index)
    {
        Transform partTransform = WaterFallParts[index].GetComponentInChildren<Transform>();
        Transform cell0 = partTransform.GetChild(0);
        Transform cell1 = partTransform.GetChild(1);

        cell0.gameObject.SetActiveRecursively(false);
        cell1.gameObject.SetActiveRecursively(true);

        // With LocalScaleZWaterfallPlane 19 and the player at y = 5, the delta is 5 and the z
        // scale becomes 14; at y = 19 it reaches zero.
        scaleDelta[index] = _playerController.transform.position.y * (LocalScaleZWaterfallPlane / 19f);

        partTransform.localScale = new Vector3(partTransform.localScale.x, partTransform.localScale.y, LocalScaleZWaterfallPlane - scaleDelta[index]);
        // Lines the second cell up vertically with the first.
        cell1.position = new Vector3(cell1.position.x, cell0.position.y, cell1.position.z);
    }

    public void DeactiveAnimation(int index)
    {
        scaleDelta[index] = 0f;

        Transform partTransform = WaterFallParts[index].GetComponentInChildren<Transform>();
        Transform cell0 = partTransform.GetChild(0);
        Transform cell1 = partTransform.GetChild(1);

        partTransform.localScale = new Vector3(partTransform.localScale.x, partTransform.localScale.y, LocalScaleZWaterfallPlane);
        cell0.gameObject.SetActiveRecursively(true);
        cell1.gameObject.SetActiveRecursively(false);
    }
}
