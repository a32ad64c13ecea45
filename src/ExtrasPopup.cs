/*
 * Controls the extras popup and owns the static open flag and button materials that each
 * BT_PopupExtras reads. Awake keeps the first instance and loads both materials. Start hides the
 * popup, shows the opener only once a player is selected, and collects the buttons, which start
 * inactive. Show switches the opener collider against the blocking collider and sets the flag, the
 * active state and the buttons together.
 */
using UnityEngine;

public class ExtrasPopup : MonoBehaviour {
    public static bool m_IsOpen = false;

    public GameObject m_BtOpenPopup;
    public GameObject m_ColliderBlockInput;
    public GameObject m_BtCloseRender;
    public GameObject m_ButtonsGao;

    private BT_PopupExtras[] m_AButtons;

    public static ExtrasPopup m_Instance;
    private string m_KeyTitle = "Intro.Extras";

    public static Material m_MatBtUnlocked;
    public static Material m_MatBtLocked;
    void Awake() {
        // Only the first instance is kept; later ones still reload the shared materials.
        if(m_Instance == null) {
            m_Instance = this;
        }
        m_MatBtUnlocked = Resources.Load<Material>("Images/MenuExtras/ExtrasPopUpBt");
        m_MatBtLocked = Resources.Load<Material>("Images/MenuExtras/ExtrasPopUpBtLocked");
    }

    /// <summary>
    /// Reads the object's active state, which can differ from m_IsOpen because a button click
    /// clears only the flag.
    /// </summary>
    public bool IsOpened {
        get {
            return gameObject.activeSelf;
        }
    }

    public void Show(bool _Show) {
        // The opener's collider is off while the popup shows, and the blocking collider is on only
        // then.
        m_BtOpenPopup.collider.enabled = !_Show;
        m_ColliderBlockInput.collider.enabled = _Show;
        m_IsOpen = _Show;
        gameObject.SetActive(_Show);
        m_BtCloseRender.renderer.enabled = _Show;
        ShowContentButtons(_Show);
    }

    public void UpdateBtUnlockState() {
        // Relies on m_AButtons being filled in Start.
        foreach(BT_PopupExtras lBT in m_AButtons) {
            lBT.UpdateUnlockState();
            lBT.UpdateDiplomaNotif();
        }
    }

    void ShowContentButtons(bool _Show) {
        foreach(BT_PopupExtras lBt in m_AButtons) {
            lBt.gameObject.SetActive(_Show);
        }
    }
	// Use this for initialization
	void Start () {

        int lId = 0;
        var lScript = GetComponent<MoreGameScript>();

        gameObject.SetActive(false);
        m_BtOpenPopup.SetActive(PlPlayerMgr.m_IsPlayerSelected);
        // Passing true also collects inactive children, which is needed because every button is
        // inactive here.
        m_AButtons = m_ButtonsGao.GetComponentsInChildren<BT_PopupExtras>(true);
        foreach(BT_PopupExtras lBt in m_AButtons) {
            lBt.gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// Copies the text one character at a time. Once a line reaches _maxChar characters, the next
    /// space, which can be the current character, gets a newline after it. For example, "aaa bbb
    /// ccc" with a limit of 4 gives "aaa \nbbb \nccc". A word longer than the limit is never split,
    /// and empty input returns an empty string.
    /// </summary>
    public string ReComputeText(string _source, int _maxChar) {
        int lCurLen = 0;
        string lProcessed = string.Empty;
        bool lNeedReturn = false;
        for(int i = 0; i < _source.Length; i ++) {
            lProcessed += _source[i];
            ++lCurLen;
            if(lCurLen >= _maxChar && !lNeedReturn) {
                lNeedReturn = true;
            }
            if(lNeedReturn && _source[i] == ' ') {
                lCurLen = 0;
                lProcessed += '\n';
                lNeedReturn = false;
            }
        }
        return lProcessed;
    }

	// Update is called once per frame
	void Update () {
        DebugMgr.Update();
	}
}
