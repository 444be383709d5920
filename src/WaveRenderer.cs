/*
 * Renders the wave billboards from above into a float texture and hands it to this object's
 * material as _DataTex. OnEnable builds an orthographic camera that sees only the WaveBillboard
 * layer and clears to mid grey, plus a 2048 square render target; OnDisable destroys both. Each
 * Update centers the camera one unit over this renderer's bounds, looking straight down, with a
 * view as wide as the bounds.
 */
using UnityEngine;

public class WaveRenderer : MonoBehaviour {
    public RenderTexture m_RenderTexture;
    public Texture2D WaveHeight;
    public Mesh Quad;
    public GameObject CamObj;
    public Camera m_WaveCam;

    private Material _mat;

    private void OnEnable() {
        CamObj = new GameObject("WaveCamera");
        CamObj.transform.position = Vector3.up * 10f;
        m_WaveCam = CamObj.AddComponent<Camera>();
        m_WaveCam.clearFlags = CameraClearFlags.SolidColor;
        m_WaveCam.backgroundColor = new Color(0.5f, 0.5f, 0.5f);
        m_WaveCam.cullingMask = LayerMask.GetMask("WaveBillboard");
        m_WaveCam.orthographic = true;
        WaveHeight = Resources.Load<Texture2D>("Textures/WaveHeight");

        m_RenderTexture = new RenderTexture(2048, 2048, 16, RenderTextureFormat.ARGBFloat);
        m_RenderTexture.Create();
    }

    private void OnDisable() {
        Destroy(CamObj);
        m_RenderTexture.DiscardContents();
        Destroy(m_RenderTexture);
    }

    public Material PlaneDrawMaterial {
        get {
            if (!_mat) {
                _mat = new Material(Shader.Find("Unlit/Texture"));
            }
            return _mat;
        }
    }

    private void Update() {
        Renderer r = GetComponent<Renderer>();
        Bounds b = r.bounds;

        if (m_WaveCam) {
            m_WaveCam.transform.position = b.center + Vector3.up;
            m_WaveCam.transform.forward = -Vector3.up;
            m_WaveCam.targetTexture = m_RenderTexture;
            // Orthographic size is half the view height, so half the x extent makes the square
            // view match the bounds width.
            m_WaveCam.orthographicSize = (b.max.x - b.min.x) / 2f;
        }

        GetComponent<Renderer>().material.SetTexture("_DataTex", m_WaveCam.targetTexture);
    }
}
