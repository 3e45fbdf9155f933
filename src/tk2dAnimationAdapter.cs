/*
 * Copies the public color onto the object's tk2d sprite at Start and whenever the two differ in
 * Update, in the editor as well as in play mode. The sprite is looked up only once.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class tk2dAnimationAdapter : MonoBehaviour
{
    private tk2dBaseSprite sprite;
    public Color color = Color.white;

    void Start()
    {
        sprite = GetComponent<tk2dBaseSprite>();
        if (sprite != null)
        {
            sprite.color = this.color;
        }
    }

    void Update()
    {
        if (sprite != null && sprite.color != this.color)
        {
            sprite.color = this.color;
        }
    }
}
