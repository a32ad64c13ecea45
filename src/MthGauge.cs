using UnityEngine;

/// <summary>
/// Gauge GUI textures whose middle bar height follows the remaining percentage; the top piece rides
/// just above it.
/// </summary>
public class MthGauge
{
    public float m_JaugeMax = 400;

    public GameObject m_Jauge;            // Le fond, le truc vide
    public GameObject m_JaugeTop;         // La petite partie avec le logo
    public GameObject m_JaugeMiddle;      // Progress bar
    public GameObject m_JaugeBottom;      // morceau vide du bas
    /// <summary>
    /// Same four objects as the fields above, in the order fond, top, middle, bottom; DisplayGauge
    /// indexes all four.
    /// </summary>
    public GameObject[] m_AGO = new GameObject[4]; // 4 elements precedents, en un tableau

    public float m_PercentStar1 = 0.33f;
    public float m_PercentStar2 = 0.66f;
    public float m_PercentStar3 = 1.00f;
    public bool m_SnapSelectedRight;    // Evite le clignototement entre les diffs position quand on depasse plusieurs etoile en un rafraichissement

    public Rect m_JaugeMiddleRect;
    public Rect m_JaugeTopRect;

    public bool m_Star1IsGreyed;
    public bool m_Star2IsGreyed;
    public bool m_Star3IsGreyed;

    // Anim bubble
    public GameObject m_AnimStar = null;
    public float m_AnimTimeStart = -1;
    public float m_AnimTimeLength = 0.3f;
    public float[] m_AnimScale = null;

    // Jauge derivative
    public static MthGauge m_Inst = null;  // C'est un instance statique de cette classe
    /// <summary>
    /// 33 animation frames, loaded as J_a0001 to J_a0033.
    /// </summary>
    public Texture2D[] m_ATexJauge = new Texture2D[33]; // Jauge qui s'anime

    public MthGauge()
    {
        // Scale pulse keyframes; the last index is never read, as PlayAnim forces 0 there.
        m_AnimScale = new float[] { 0, 0.0125f, 0.025f, 0.0125f, 0 };  // 5 frames
    }

    /// <summary>
    /// De facon a ce que la taille de la jauge et de ce qu'elle affiche puisse adapter en temps reel et automatiquement
    /// </summary>
    public void Start()
    {
        m_AGO[0] = m_Jauge = GameObject.Find("JaugeFond");
        m_AGO[1] = m_JaugeTop = GameObject.Find("JaugeTop");
        m_AGO[2] = m_JaugeMiddle = GameObject.Find("JaugeMiddle");
        m_AGO[3] = m_JaugeBottom = GameObject.Find("JaugeBottom");

        // Raw insets are captured before SetToScreenSize, so UpdateGauge always adapts from
        // unscaled values.
        m_JaugeMiddleRect = m_JaugeMiddle.guiTexture.pixelInset;
        m_JaugeTopRect = m_JaugeTop.guiTexture.pixelInset;

        foreach (GameObject goX in m_AGO)
        {
            SetToScreenSize(goX);
        }

        for (int i = 0; i < m_ATexJauge.Length; i++)
        {
            m_ATexJauge[i] = (Texture2D)Resources.Load("Anims/Jauge/J_a00" + (1 + i).ToString().PadLeft(2, '0'));
        }
    }

    public void OnGUI()
    {
    }

    /// <summary>
    /// Standar adaptation function
    /// </summary>
    /// <param name="_GO"></param>
    public void SetToScreenSize(GameObject _GO)
    {
        Rect newR = _GO.guiTexture.pixelInset;
        _GO.guiTexture.pixelInset = newR.AdaptToScreenR();
    }

    /// <summary>
    /// Display the gauge yes or no
    /// </summary>
    /// <param name="_DoSee"></param>
    public void DisplayGauge(bool _DoSee)
    {
        for (int i = 0; i < m_AGO.Length; i++)
        {
            m_AGO[i].guiTexture.enabled = _DoSee;
        }
    }

    private void StartAnim(GameObject _WhichStar)
    {
        m_AnimTimeStart = Time.time;
        m_AnimStar = _WhichStar;
    }

    private void PlayAnim()
    {
        float dt = Time.time - m_AnimTimeStart;
        if (dt > m_AnimTimeLength)
        {
            m_AnimStar = null;
        }
        if (m_AnimStar == null)
        {
            return;
        }

        float _Scale;
        // Example: dt 0.15 of 0.3 gives index floor(5 * 0.5) = 2, scale 0.025.
        int _Idx = Mathf.FloorToInt(m_AnimScale.Length * dt / m_AnimTimeLength);
        if (_Idx >= m_AnimScale.Length - 1)
        {
            _Scale = 0;
        }
        else
        {
            _Scale = m_AnimScale[_Idx];
        }

        Vector3 v = m_AnimStar.transform.localScale;
        v.y = v.x = _Scale;
        m_AnimStar.transform.localScale = v;
    }
    /// <summary>
    /// This function updates the status of the progress bar in the top right corner 
    /// This bar is similar to the power bar in the opening book
    /// </summary>
    /// <param name="_PercentRemaining"></param>
    public void UpdateGauge(float _PercentRemaining)
    {
        // We compute the magic coefficient to make it moves progressively along the game
        m_JaugeMiddleRect.height = m_JaugeMax * _PercentRemaining;
        if (m_JaugeMiddleRect.height <= 0)
        {
            m_JaugeMiddleRect.height = 0;
        }

        // 64 places the top piece right above the bar.
        m_JaugeTopRect.y = m_JaugeMiddleRect.height + 64;
        m_JaugeMiddle.guiTexture.pixelInset = m_JaugeMiddleRect.AdaptToScreenR();
        m_JaugeTop.guiTexture.pixelInset = m_JaugeTopRect.AdaptToScreenR();

        // Cycles the 33 frames at 12 per second, driven by time alone.
        int nbX = Mathf.FloorToInt((Time.time * 12.0f)) % m_ATexJauge.Length;
        m_JaugeTop.guiTexture.texture = m_ATexJauge[nbX];
    }
}
