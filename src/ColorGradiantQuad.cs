/*
 * In Awake, builds a quad mesh of _width by _height centred on the object, with vertex colours
 * running from bottom to top. It renders the mesh with a private copy of the template material, so
 * Alpha affects only this instance.
 */
using UnityEngine;

public class ColorGradiantQuad : MonoBehaviour
{
    [SerializeField]
    private float _width;
    [SerializeField]
    private float _height;
    [SerializeField]
    private Color _topColor;
    [SerializeField]
    private Color _bottomColor;
    [SerializeField]
    private Material _materialTemplate;

    private Material _material;

    public float Alpha
    {
        // Writes _Alpha on the private material, which exists only after Awake.
        set { _material.SetFloat("_Alpha", value); }
    }

    public void Awake()
    {
        float widthHalf = _width / 2;
        float heightHalf = _height / 2;
        var verts = new Vector3[]
        {
            new Vector3(-widthHalf, -heightHalf),
            new Vector3(widthHalf, -heightHalf),
            new Vector3(widthHalf, heightHalf),
            new Vector3(-widthHalf, heightHalf),
        };

        // The two bottom corners take the bottom colour and the two top corners take the top
        // colour, which are blended across the quad.
        var colors = new Color[] { _bottomColor, _bottomColor, _topColor, _topColor };

        // Splits the quad into two triangles that share the 0–2 diagonal.
        var triangles = new int[] { 0, 1, 2, 0, 2, 3 };

        Mesh mesh = new Mesh {vertices = verts, colors = colors, triangles = triangles};

        _material =new Material(_materialTemplate);
        
        MeshRenderer meshRenderer = gameObject.AddComponent<MeshRenderer>();
        meshRenderer.material = _material;
        
        MeshFilter filter = gameObject.AddComponent<MeshFilter>();
        filter.mesh = mesh;
    }
}
