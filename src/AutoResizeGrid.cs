/*
 * Sizes a grid layout's cells once at startup so that row by col cells fill the object's rect.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoResizeGrid : MonoBehaviour
{

    public int row = 0;
    public int col = 0;
    // Start is called before the first frame update
    void Start()
    {
        RectTransform graphPaperForGridRectTransform = gameObject.GetComponent<RectTransform>();
        GridLayoutGroup graphPaperGridLayoutGroup = gameObject.GetComponent<GridLayoutGroup>();
        
        // Each side subtracts one spacing per cell and then divides, so width 400, col 4 and
        // spacing 10 give cells 90 wide; row and col must be set above zero.
        graphPaperGridLayoutGroup.cellSize = new Vector2( ( (graphPaperForGridRectTransform.rect.width - col*graphPaperGridLayoutGroup.spacing.x) / col),
                                                          ( (graphPaperForGridRectTransform.rect.height - row*graphPaperGridLayoutGroup.spacing.y) / row)
                                                        );
    

    }

   
}
