/*
 * Fills one row of position, name and score text, and optionally highlights it as selected.
 */
using UnityEngine;

public class PlayerUIItem : MonoBehaviour
{
    [SerializeField]
    private TMPro.TextMeshPro position;
    [SerializeField]
    private TMPro.TextMeshPro name;
    [SerializeField]
    private TMPro.TextMeshPro score;
    [SerializeField]
    private tk2dSprite icon;
    [SerializeField]
    private tk2dBaseSprite selector;

    private Color defaultColor;

    private void Awake()
    {
        // The position text's colour becomes the default for all three texts when the row is
        // unselected.
        defaultColor = position.color;
    }

    public void Init(long position, string name, long score, bool selected)
    {
        this.position.text = position.ToString();
        this.name.text = name;
        this.score.text = score.ToString();

        // Without a selector, the colours stay unchanged whatever selected says. With one,
        // selected rows turn white and other rows revert to the default colour.
        if (selector != null)
        {
            selector.gameObject.SetActive(selected);
            if (selected)
            {
                this.position.color = Color.white;
                this.name.color = Color.white;
                this.score.color = Color.white;
            }
            else
            {
                this.position.color = defaultColor;
                this.name.color = defaultColor;
                this.score.color = defaultColor;
            }
        }
    }
}
