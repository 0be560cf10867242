/*
 * A tween that blends from startColor to endColor and writes the result to the object's Renderer
 * material, its UI Graphic, or both when both are present.
 */
using UnityEngine;

public class ColorChanger : Tween
{
    public Color startColor = Color.white;

    public Color endColor = Color.white;

    private Material material;

    private UnityEngine.UI.Graphic graphic;

    public override void Start()
    {
        base.Start();
        if(GetComponent<Renderer>() != null)
        {
            // Renderer.material gives this renderer its own material instance, so other objects
            // sharing the material keep their colour.
            material = GetComponent<Renderer>().material;
        }

        if(graphic == null)
            graphic = GetComponent<UnityEngine.UI.Graphic>();
    }

    public override void Apply(float percentage)
    {
        float t = Mathf.Lerp(0, 1, percentage);
        Color col = Color.Lerp(startColor, endColor, t);

        if(material != null)
        {
            material.color = col;
        }

        if(graphic != null)
            graphic.color = col;
            
    }
}
