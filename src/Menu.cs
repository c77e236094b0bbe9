/*
 * Drives a UI panel's Animator through a boolean IsOpen property and also sets a separate
 * character animator's "Show" flag. Awake caches components and snaps the panel's rect to its
 * anchors. The remaining methods deactivate the object or set and clear a global menu lock flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public bool IsOpen
    {
        get
        {
            return _animator.GetBool("IsOpen");
        }

        set
        {
            _animator.SetBool("IsOpen", value);

            // Any other assignment, including closing one of these two panels, hides the
            // character, so the most recent assignment decides its visibility.
            if (value && ((this.name == "MainMenu") || (this.name == "UnlockAll")))
            {
                SC.menuManager.waifuAnimator.SetBool("Show", true);
            }
            else
            {
                SC.menuManager.waifuAnimator.SetBool("Show", false);
            }
        }
    }

    private Animator _animator;
    private CanvasGroup _canvasGroup;

    public void Awake()
    {
        _animator = GetComponent<Animator>();
        _canvasGroup = GetComponent<CanvasGroup>();
        
        var rectTransform = GetComponent<RectTransform>();
        // Zeroing both offsets makes the rect edges sit exactly on its anchors.
        rectTransform.offsetMin = rectTransform.offsetMax = new Vector2(0, 0);  
    }

    public void ResetObject()
    {
        gameObject.SetActive(false); 
    }

    public void LockGUI()
    {
        GlobalVariables.lockMenu = true;
    }

    public void UnlockGUI()
    {
        GlobalVariables.lockMenu = false;
    }

    private void Update()
    {
    }
}
