using System;
using UnityEngine;

/// <summary>
/// One square of the board. Pair, CellType and roadFill decide what it shows: the point flag on a
/// pair's end, the sides its line leaves through and the centre pivot, all in the pair's colour.
/// </summary>
public class Cell : MonoBehaviour
{
    public enum Type
    {
        Point,
        Road
    }

    /// <summary>
    /// Sides through which the drawn line leaves the cell; several may be set at once.
    /// </summary>
    [Flags]
    public enum Road
    {
        None = 0,
        Right = 1,
        Left = 2,
        Bottom = 4,
        Top = 8
    }

    public int index;
    public bool showingHint;

    public SpriteRenderer pointFlag;
    public SpriteRenderer pivot;
    public SpriteRenderer roadTop;
    public SpriteRenderer roadBottom;
    public SpriteRenderer roadLeft;
    public SpriteRenderer roadRight;

    public ParticleSystem touchEffect;
    public ParticleSystem touchEffectLoop;
    public ParticleSystem finishEffect;

    /// <summary>
    /// Pair n is drawn in pairColors[n - 1]; the largest board has 12 pairs.
    /// </summary>
    public Color[] pairColors = new Color[]
    {
        new Color(0.93f, 0.11f, 0.14f),
        new Color(0.13f, 0.55f, 0.95f),
        new Color(0.20f, 0.75f, 0.25f),
        new Color(1.00f, 0.85f, 0.10f),
        new Color(1.00f, 0.55f, 0.05f),
        new Color(0.00f, 0.85f, 0.85f),
        new Color(0.90f, 0.20f, 0.80f),
        new Color(0.55f, 0.30f, 0.10f),
        new Color(0.55f, 0.25f, 0.90f),
        new Color(1.00f, 1.00f, 1.00f),
        new Color(0.55f, 0.55f, 0.55f),
        new Color(0.60f, 0.90f, 0.20f)
    };

    private Type cellType = Type.Road;
    private int pair;
    private Road road = Road.None;
    private int backupPair;
    private Road backupRoad = Road.None;

    public Type CellType
    {
        get { return cellType; }
        set { cellType = value; Redraw(); }
    }

    /// <summary>
    /// 0 for an empty cell, else the 1-based pair whose line holds it.
    /// </summary>
    public int Pair
    {
        get { return pair; }
        set { pair = value; Redraw(); }
    }

    public Road roadFill
    {
        get { return road; }
        set { road = value; Redraw(); }
    }

    void Awake()
    {
        Redraw();
    }

    /// <summary>
    /// White while the cell belongs to no pair.
    /// </summary>
    Color PairColor()
    {
        return pair > 0 ? pairColors[pair - 1] : Color.white;
    }

    void Redraw()
    {
        Color color = PairColor();
        pointFlag.enabled = cellType == Type.Point && pair > 0;
        pointFlag.color = color;
        pivot.enabled = pair > 0;
        pivot.color = color;
        DrawSide(roadTop, Road.Top, color);
        DrawSide(roadBottom, Road.Bottom, color);
        DrawSide(roadLeft, Road.Left, color);
        DrawSide(roadRight, Road.Right, color);
    }

    void DrawSide(SpriteRenderer side, Road bit, Color color)
    {
        side.enabled = pair > 0 && (road & bit) != 0;
        side.color = color;
    }

    public void PlayTouchEffect()
    {
        PlayEffect(touchEffect);
    }

    public void PlayTouchEffectLoop()
    {
        PlayEffect(touchEffectLoop);
    }

    public void StopTouchEffectLoop()
    {
        touchEffectLoop.Stop();
    }

    public void StartFinishEffect()
    {
        PlayEffect(finishEffect);
    }

    void PlayEffect(ParticleSystem effect)
    {
        effect.startColor = PairColor();
        effect.Play();
    }

    /// <summary>
    /// Keeps the pair and sides before another line cuts through this cell.
    /// </summary>
    public void DoBackup()
    {
        backupPair = pair;
        backupRoad = road;
    }

    /// <summary>
    /// Brings back the pair and sides kept by DoBackup; the callers read Pair right after.
    /// </summary>
    public void RestoreBackup()
    {
        pair = backupPair;
        road = backupRoad;
        Redraw();
    }
}
