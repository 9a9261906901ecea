/*
 * Paints every vertex of a mesh in one color chosen by a toggle mode from four serialized colors.
 * Each Color is cached as a Color32. A color property setter refreshes its own cache, and
 * RefreshColor rebuilds all four. Setting toggleMode stores the mode, builds the mesh references
 * if they are missing, and writes the matching color through SetCustomColor to mesh.colors32.
 * Awake fills the caches before finding the mesh and switching to Idle, so the idle color shows
 * from the start.
 */
using UnityEngine;


public class VertexColorAnimate : MonoBehaviour
{
    [SerializeField]
    private Color idleColor;
    [SerializeField]
    private Color highlightColor;
    [SerializeField]
    private Color selectColor;
    [SerializeField]
    private Color disabledColor;

    private Color32 idleColor32;
    private Color32 highlightColor32;
    private Color32 selectColor32;
    private Color32 disabledColor32;

    private Material myMaterial;
    private Color32[] myColors;

    [SerializeField]
    private Mesh myMesh;
    private Vector3[] myVertices;

    private Color32 currColor;

    [SerializeField]
    private ControllerToggleMode tmode;


    public Color IdleColor
    {
        get
        {
            return idleColor;
        }

        set
        {
            idleColor = value;
            idleColor32 = ConvertColor(idleColor);
        }
    }

    public Color HighlightColor
    {
        get
        {
            return highlightColor;
        }

        set
        {
            highlightColor = value;
            highlightColor32 = ConvertColor(highlightColor);
        }
    }

    public Color SelectColor
    {
        get
        {
            return selectColor;
        }

        set
        {
            selectColor = value;
            selectColor32 = ConvertColor(selectColor);
        }
    }   

    public Color DisabledColor
    {
        get
        {
            return disabledColor;
        }

        set
        {
            disabledColor = value;
            disabledColor32 = ConvertColor(disabledColor);
        }
    }

    /// <summary>
    /// The Color built here is converted to Color32 on return, which clamps each channel to 0..1
    /// and scales it to 0..255, so 1.0 becomes 255.
    /// </summary>
    public Color32 ConvertColor(Color colorToConvert)
    {
        return new Color(colorToConvert.r, colorToConvert.g, colorToConvert.b, colorToConvert.a);
    }

    void Awake()
    {
        RefreshColor();
        SetupReference();
        toggleMode = ControllerToggleMode.Idle;
    }


    public void RefreshColor()
    {
        idleColor32 = ConvertColor(idleColor);
        highlightColor32 = ConvertColor(highlightColor);
        selectColor32 = ConvertColor(selectColor);
        disabledColor32 = ConvertColor(disabledColor);        
    }


    private void SetupReference()
    {
        if (myMesh == null)
        {
            // Without an assigned mesh, the MeshFilter's mesh property is used, which gives this
            // object its own mesh instance.
            myMesh = GetComponent<MeshFilter>().mesh;
        }
        
        myVertices = myMesh.vertices;
        // The buffer has one entry per vertex, since colors32 must match the mesh's vertex count.
        myColors = new Color32[myVertices.Length];
    }

    private void SetColor()
    {
        switch (tmode)
        {
            case ControllerToggleMode.Idle:
                currColor = idleColor32;
                break;
            case ControllerToggleMode.Highlighted:
                currColor = highlightColor32;
                break;
            case ControllerToggleMode.Selected:
                currColor = selectColor32;
                break;

            case ControllerToggleMode.Disabled:
                currColor = disabledColor32;
                break;
            // An unknown mode keeps the previous currColor and applies it again.
            default:
                break;
        }

        SetCustomColor(currColor);
    }

    public void SetCustomColor(Color color)
    {
        // Lets this run before Awake has built the references.
        if (myMesh == null || myColors == null)
        {
            SetupReference();
        }

        for (int i = 0; i < myVertices.Length; i++)
        {
            myColors[i] = color;
        }
        myMesh.colors32 = myColors;
    }

    public ControllerToggleMode toggleMode
    {
        get { return tmode; }
        set
        {
            tmode = value;

            if (myMesh == null || myColors == null)
            {
                SetupReference();
            }

            SetColor();
        }
    }
}
