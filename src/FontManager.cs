/*
 * Keeps one instance that lasts across scenes and exposes the normal, Russian and Chinese
 * TextMeshPro fonts, their white materials, and each font's own material as its default.
 */
using UnityEngine;
using TMPro;

public class FontManager : MonoBehaviour {

    public static FontManager Instance { get; private set; }

    [SerializeField] public TextMeshProFont fontNormal, fontRussian, fontChina;

    [SerializeField] public Material whiteMaterial, whiteMaterialRussian, whiteMaterialChina;

    public Material defaultMaterial
    {
        get { return fontNormal.material; }
    }

    public Material defaultMaterialRussian
    {
        get { return fontRussian.material; }
    }

    public Material defaultMaterialChina
    {
        get { return fontChina.material; }
    }

    /// <summary>
    /// A later copy destroys its whole GameObject at once, so the first instance and its font
    /// references persist.
    /// </summary>
    void Awake()
    {
        if (Instance != null)
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }
}
