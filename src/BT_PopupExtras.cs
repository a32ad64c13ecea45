/*
 * Runs one button inside the extras popup. On Start it places itself at a viewport anchor of the
 * "Main Camera", fixes its depth, and sets its locked or unlocked material and its diploma badge.
 * Each frame it recomputes the lock state. While ExtrasPopup.m_IsOpen is set, it treats a press
 * and a release that both hit its own collider as a click. A click on an unlocked button runs the
 * chosen action and then clears that shared flag. The lock materials are the static ones that
 * ExtrasPopup.Awake loads, so they must be loaded before UpdateUnlockState runs.
 */
using UnityEngine;

public class BT_PopupExtras : MonoBehaviour {
    /// <summary>
    /// Screen position of the last left-button press, kept between frames so the release can be
    /// checked against where the press began.
    /// </summary>
    private Vector3 m_MouseDown = Vector3.zero;

    public enum PopupAction {
        LoadScene,
        ChangeSide,
        None
    }

    public UnityEngine.Font m_NonLatinFont;
    public UnityEngine.Font m_LatinFont;

    public TextMesh m_Title;
    public PopupAction m_SelectedAction = PopupAction.None;
    public Vector3 m_ViewPortAnchor;
    public string m_ScName;

    public GameObject m_Popup;

    public bool m_IsUnlocked = true;
	// Use this for initialization
	void Start () {
        FontMgrUtil.SetSystemFont(m_LatinFont, m_NonLatinFont, m_Title);
        Camera lCam = GameObject.Find("Main Camera").camera;
        // The x and y of the anchor are viewport fractions (0 to 1) and z is the distance from the
        // camera; for example (0.5, 0.5, 10) is the screen centre.
        transform.position = lCam.ViewportToWorldPoint(m_ViewPortAnchor);
        Vector3 lPos = transform.localPosition;
        // Local z is then forced to -12 whatever depth the anchor gave.
        lPos.z = -12;
        transform.localPosition = lPos;
        UpdateUnlockState();
        UpdateDiplomaNotif();
	}

    public void UpdateDiplomaNotif() {
        // Only a LoadScene button aimed at "ScDiploma" has a badge; every other button leaves its
        // children alone.
        if(m_SelectedAction == PopupAction.LoadScene && m_ScName == "ScDiploma") {
            GameObject lRenderer = transform.FindChild("DiplomaNotifRender").gameObject;
            // The badge shows while either diploma is unlocked and the current player has not yet
            // claimed one.
            if((ScDiploma.IsDiplomaUnlocked() || ScDiploma.IsDiplomaInterUnlocked()) && !PlPlayerMgr.m_CurrentPlayer.IsDiplomaClaimed()) {
                lRenderer.renderer.enabled = true;
            } else {
                lRenderer.renderer.enabled = false;
            }
        }
    }

    public void UpdateUnlockState() {
        // Reset to true on each call, so the diploma case is the only one that can lock a button.
        m_IsUnlocked = true;
        if(m_SelectedAction == PopupAction.LoadScene) {
            if(m_ScName == "ScDiploma" && !ScDiploma.IsDiplomaUnlocked() && !ScDiploma.IsDiplomaInterUnlocked())
                m_IsUnlocked = false;
        }
        transform.FindChild("ExtrasBTRender").renderer.material = m_IsUnlocked ? ExtrasPopup.m_MatBtUnlocked : ExtrasPopup.m_MatBtLocked;
    }

	// Update is called once per frame
	void Update () {
        // Polled every frame, so unlocking a diploma changes the button without any explicit
        // refresh.
        UpdateUnlockState();
        UpdateButtonVisibility();
	}

    void OnEnable() {
        if(m_SelectedAction == PopupAction.ChangeSide) {
            // OnEnable runs on every activation, so the side-change title is fetched from TextMgr
            // again each time the popup opens.
            m_Title.text = TextMgr.Get("Intro.SideB");
        }
    }

    void UpdateButtonVisibility() {
        if(ExtrasPopup.m_IsOpen) {
            if(Input.GetMouseButtonDown(0)) {
                m_MouseDown = Input.mousePosition;
            }
            if(Input.GetMouseButtonUp(0)) {
                Ray lRayMouseUp = Camera.main.ScreenPointToRay(Input.mousePosition);
                Ray lRayMouseDown = Camera.main.ScreenPointToRay(m_MouseDown);
                RaycastHit lHit;
                // Both the press ray and the release ray must hit this collider within 1000 units,
                // so a drag that starts or ends off the button does nothing.
                if(collider.Raycast(lRayMouseDown, out lHit, 1000) && lHit.collider == collider) {
                    if(collider.Raycast(lRayMouseUp, out lHit, 1000) && lHit.collider == collider) {
                        // A locked button swallows the click and leaves the popup flag set.
                        if(!m_IsUnlocked) {
                            return;
                        }
                        switch(m_SelectedAction) {
                            case PopupAction.LoadScene:
                                // When only the intermediate diploma is unlocked, the name
                                // "ScDiploma" becomes "ScDiplomaInter" before loading.
                                if(m_ScName == "ScDiploma" && !ScDiploma.IsDiplomaUnlocked()) {
                                    m_ScName +=  "Inter";
                                }
                                ScIntro.m_Inst.LoadScene(m_ScName);
                            break;
                            case PopupAction.ChangeSide: ScIntro.m_Inst.OnClickLoadPracticeMenu(); break;
                        }
                        // Clearing the shared flag stops every popup button from reacting to
                        // further clicks.
                        ExtrasPopup.m_IsOpen = false;
                    }
                }
            }
        }
    }
}
