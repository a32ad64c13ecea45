/*
 * Connects the game to a remote profile store. A singleton MonoBehaviour receives the game name,
 * server URL and CSRF token. CompleteInitialization then downloads the saved UserGameStatus and
 * subscribes to the prefs-save notification, so that each later save is posted back. Both
 * transfers run as coroutines around the static GameServer calls and convert data through
 * UserGameStatus. Failures go into GameServer's single error string, which OnGUI draws as a red
 * banner across the top of the screen. SetGameName must be called before CompleteInitialization,
 * which throws if it was not.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using MiniJSON;
using VALROVIA.GameServer.Api;

public class GameServerController : MonoBehaviour
{

// Fields **********************************************************************************************************************************************************************************

    private static GameServerController _Instance;
    /// <summary>
    /// Static, so one game name is shared by every instance; it becomes the game slug in every
    /// request URL.
    /// </summary>
    private static string m_GameName;

// MonoBehavior ****************************************************************************************************************************************************************************

    void Awake()
    {
        // The most recently awakened instance becomes the singleton, and GetInstance returns null
        // before any Awake has run.
        _Instance = this;
    }

// API *************************************************************************************************************************************************************************************

    public static GameServerController GetInstance()
    {
        return _Instance;
    }

    public void SetGameName(string _GameName)
    {
        m_GameName = _GameName;
    }

    public void SetServerURL(string _serverURL)
    {
        VALROVIA.GameServer.Api.GameServer.SetServerURL(_serverURL);
    }

    public void SetCSRF(string _csrf)
    {
        // The token is stored in GameServer before ScInit is told about it, so ScInit can rely on
        // it being set when ReceivedCSRF runs.
        VALROVIA.GameServer.Api.GameServer.SetCSRF(_csrf);
        // Inform ScInit
        ScInit.GetInstance().ReceivedCSRF();     
    }
    
    public void CompleteInitialization()
    {
        if (m_GameName == null)
        {
            throw new Exception("Invalid setup: missing GameName");
        }
        Debug.Log("Game initialized for Game: " + m_GameName + " on server: " + VALROVIA.GameServer.Api.GameServer.GetServerURL());
        
        // Each call adds another handler, so calling CompleteInitialization twice would post twice
        // on every save.
        NotifyMgr.Instance.AfterSavePrefs += AfterSave;
        StartGETUserGameData();
    }

    void AfterSave()
    {
        // The snapshot is built from the live language and player objects at save time.
        var ugs = BuildUserGameStatusFromPrefs();
        Dump(ugs);

        var txt = UserGameStatus.Serialize( ugs ) ;
        // Post data to server
        Debug.Log("POSTING " + txt );
        // Each save starts its own coroutine without waiting, so quick successive saves can have
        // several posts in flight at once.
        StartPOSTUserGameData(  txt );
    }
    
    void Dump( UserGameStatus ugs)
    {
        Debug.Log("Language: " + ugs.language);
        Debug.Log("Avatar: " + ugs.avatar);
        Debug.Log("Status: " + ugs.status);
    }

    static UserGameStatus BuildUserGameStatusFromPrefs()
    {
        var lLanguage = PrefMgr.GetCurrentLanguage().ToString();
        var lPlayerAvatar = PlPlayerMgr.m_CurrentPlayerAvatar;
        var lPlayerStatus = PlPlayerMgr.m_CurrentPlayer;
        
        var ugs = new UserGameStatus(lLanguage, lPlayerAvatar, lPlayerStatus);
        return ugs;
    }   
    
    void SetUserGameStatusIntoPrefs( UserGameStatus ugs)
    {
        PrefMgr.LoadRemotePrefs( ugs);
    }

    void StartGETUserGameData()
    {
        StartCoroutine(GETUserGameData());
    }

    void StartPOSTUserGameData( string _Json )
    {
        StartCoroutine(POSTUserGameData( _Json ) );
    }

    IEnumerator GETUserGameData()
    {
        var getRoutine = VALROVIA.GameServer.Api.GameServer.GetData(m_GameName,"UserGameStatus");
        var routine = this.StartCoroutine<string>(getRoutine);
        
        // routine.Value is only read after the wrapped request coroutine has finished.
        yield return routine.coroutine;
        try
        {
            // A parse or prefs-loading error sets the banner and is rethrown. This ends the
            // coroutine before ReceivedGetData, so ScInit is only informed after a successful
            // load.
            HandleGetData(routine.Value);
        }
        catch (Exception e)
        {
            Debug.LogError("Failed to GETUserGameData: " + e.Message);
            VALROVIA.GameServer.Api.GameServer.SetError( "Failed to retrieve profile data from server.\nCheck your connection or contact an administrator." ) ;
            throw e;
        }
        // Informs ScInit
        ScInit.GetInstance().ReceivedGetData() ;
    }

    void HandleGetData(string  _JsonGetData)
    {
        Debug.Log(_JsonGetData);

        UserGameStatus ugs ;

        // Only the exact text "{}" means no stored profile and passes null to LoadRemotePrefs; any
        // other text, even "{ }", goes to Deserialize.
        if( _JsonGetData.Equals("{}") )
        {
        ugs = null ;
        }else{
            ugs = UserGameStatus.Deserialize( _JsonGetData ) ;
            Dump(ugs);
        }
        SetUserGameStatusIntoPrefs( ugs ) ;
    }

    IEnumerator POSTUserGameData( string _Json )
    {
    var postRoutine = VALROVIA.GameServer.Api.GameServer.PostData(m_GameName, "UserGameStatus", _Json);
    var routine = this.StartCoroutine<string>(postRoutine);

    yield return routine.coroutine;
        try
        {
            HandlePostData(routine.Value);
            // Clearing runs only after a successful post; because SetError always accepts an empty
            // message, this removes any earlier banner, including one left by a failed download.
            VALROVIA.GameServer.Api.GameServer.SetError( string.Empty ) ; // reset any previous error messages
        }
        catch (Exception e)
        {
            Debug.LogError("Failed to POSTUserGameData: " + e.Message);
            // SetError keeps an existing message, so if a download error is already showing, this
            // text is dropped.
            VALROVIA.GameServer.Api.GameServer.SetError( "Attempting to restore connection\nChanges made now may not be saved.\nCheck your connection or contact an administrator." ) ;
        }
    }

    IEnumerator POSTUserGameDataSysInfo(  )
    {
        var _Json = "N/A";
        // Posts the literal text "N/A" under the LatestSysInfo file; a failure is only logged and
        // never sets the banner.
        var postRoutine = VALROVIA.GameServer.Api.GameServer.PostData(m_GameName, "LatestSysInfo", _Json);
        var routine = this.StartCoroutine<string>(postRoutine);
        
        yield return routine.coroutine;
        try
        {
            HandlePostData(routine.Value);
        }
        catch (Exception e)
        {
            Debug.LogError("Failed to POSTUserGameDataSysInfo: " + e.Message);
        }
    }

    void HandlePostData(string _PostData)
    {
        Debug.Log(_PostData);
    }

    void OnGUI()
    {
        string errorMsg = VALROVIA.GameServer.Api.GameServer.GetError();
        // Nothing is drawn while the error is empty or before FontMgr has an instance.
        if (errorMsg != string.Empty && FontMgr.m_Inst != null )
        {
            // WARNING: This may get called by another MonoBehavior before FontMgr was started

            var w = (float)Screen.width;
            // The banner is the full screen width and one sixth of its height; with w equal to the
            // width, x on the next line works out to 0.
            var h = (float)Screen.height/6;

            var r = new Rect((Screen.width/2f)-(w/2), 0, w, h);

            var cColor = GUI.color;

            GUI.DrawTexture(r,Resources.Load("Images/Fx/haloN") as Texture2D);

            var A = GUI.skin.label.alignment;
            var S = GUI.skin;
            var F = GUI.skin.font;

            GUI.color = Color.red;
            GUI.skin.font = FontMgr.GetFont(FontMgr.Type.Title,1).font;
            GUI.skin.label.alignment = TextAnchor.MiddleCenter;

            GUI.Label(r,errorMsg);

            // Colour, alignment, skin and font are restored so later GUI calls are not affected.
            GUI.color = cColor;
            GUI.skin.label.alignment = A;
            GUI.skin = S;
            GUI.skin.font = F;
        }
    }
}
/// <summary>
/// Plain data holder for one player's language, avatar and status, converted to and from a MiniJSON
/// dictionary with the keys "language", "avatar" and "status".
/// </summary>
public class UserGameStatus
{
// Fields *******************************************************************************************************************************************************
    public string language;
    public PlPlayerAvatar avatar;
    public PlPlayerStatus status;

// Constructor **************************************************************************************************************************************************
    public UserGameStatus(string language, PlPlayerAvatar avatar, PlPlayerStatus status)
    {
        this.language = language;
        this.avatar = avatar;
        this.status = status;
    }

    static public IDictionary<string,object> AsDict(UserGameStatus ugs)
    {
        IDictionary<string,object> _Dict = new Dictionary<string,object>();
        _Dict.Add("language", ugs.language);
        // avatar and status are dereferenced without checks, so a null one throws
        // NullReferenceException.
        _Dict.Add("avatar",ugs.avatar.ToJsonDict());
        _Dict.Add("status",ugs.status.ToJsonDict());
        return _Dict ;
    }

    public static string Serialize( UserGameStatus ugs)
    {
        return Json.Serialize( AsDict( ugs ) , false ) ;
    }

    public static UserGameStatus Deserialize(string _Txt)
    {
        // A non-object top level makes this cast throw InvalidCastException; if the parse returns
        // null, the cast gives null and BuildFromJson then throws on the first lookup.
        IDictionary<string,object> _Dict = ( IDictionary<string,object> ) Json.Deserialize( _Txt ) ;
        return BuildFromJson( _Dict ) ;
    }

// Internals *******************************************************************************************************************************************
    static UserGameStatus BuildFromJson( IDictionary<string,object> _Dict)
    {
        // A missing key throws KeyNotFoundException, and the nested values must be concrete
        // Dictionary<string,object> instances for these casts to succeed.
        var language = (string)_Dict["language"];
        var avatar = PlPlayerAvatar.FromJsonDict((Dictionary<string,object>)_Dict["avatar"]);
        var status = PlPlayerStatus.FromJsonDict((Dictionary<string,object>)_Dict["status"]);

        var ugs = new UserGameStatus(language, avatar, status);
        return ugs ;
    }
}
