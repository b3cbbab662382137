public class GUIUtils {

    /// <summary>
    /// Panels are shown by moving them back to y 0 and hidden by moving them far below the screen
    /// as well as disabling them.
    /// </summary>
    private static float _showYPosition = 0f;
    private static float _hideYPosition = -2000.0f;

    public static void ShowPanel( UIPanel panel ) {
        var pos = panel.transform.position;
        pos.y = _showYPosition;
        panel.transform.position = pos;
        panel.enabled = true;
    }

    public static void HidePanel( UIPanel panel ) {
        var pos = panel.transform.position;
        pos.y = _hideYPosition;
        panel.transform.position = pos;
        panel.enabled = false;
    }

    public static void DeactivatePanel(UnityEngine.GameObject gameObj)
    {
        // Calls SetActive( false ) recursively on the GameObject and all its children.        
        NGUITools.SetActive(gameObj, false);
    }

    public static void ActivatePanel(UnityEngine.GameObject gameObj)
    {
        // Calls SetActive( true ) recursively on the GameObject and all its children.        
        NGUITools.SetActive(gameObj, true);
    }
}
