/*
 * Sizes every GridLayoutGroup cell once at start so that col columns and row rows exactly fill
 * this object's rect.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicGrid : MonoBehaviour {
public int col;
public int row;

    private void Start()
    {
        RectTransform parent = gameObject.GetComponent<RectTransform>();
        GridLayoutGroup grid = gameObject.GetComponent<GridLayoutGroup>();
        grid.cellSize = new Vector2(parent.rect.width / col, parent.rect.height / row);
    }
}
