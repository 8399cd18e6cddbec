/*
 * Wraps the Facebook Unity SDK in a MonoBehaviour. It covers initialization, read-permission
 * login, Graph queries for the player's name and up to 200 friends, app-request dialogs for
 * invites, gold asks and gifts, profile-picture downloads turned into Sprites, and app-event
 * logging. Each async request stores its caller's callback in a field and passes a private handler
 * to the SDK; most handlers invoke that field and then null it. Requests that need a session chain
 * backwards: name and friend queries call LoginFacebook, and LoginFacebook calls InitialFacebook
 * when the SDK is not initialized. Each step's reaction re-enters the earlier request on success
 * or reports false on failure. There is one field per request kind, so a second call of the same
 * kind before the first completes replaces the pending callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Facebook;
using Facebook;
using Facebook.Unity;

public class FacebookAgent : MonoBehaviour
{
	/// <summary>
	/// Pending caller callbacks, one per request kind. Each is set when its request starts and read
	/// by the handler the SDK calls later.
	/// </summary>
	private Action<bool>  InitialReaction        ;
	private Action<bool>  LoginReaction          ;
	private Action<bool,string> RequestNameReaction ;
	private Action<bool,List<DataCenter.FriendData>> RequestFriendsReaction;
	private Action<bool> SendGiftReaction;

	/* ---------- 參數 ---------- */

	public bool m_IsInitialized      // 初始化狀態
	{ get { return Facebook.Unity.FB.IsInitialized ; } }
	public bool m_IsLoggedIn         // 登入狀態
	{ get { return Facebook.Unity.FB.IsLoggedIn ;    } }
	/// <summary>
	/// Reads the current access token, so it only has a value after a successful login.
	/// </summary>
	public string m_UserID           // 玩家FacebookID
	{ get { return Facebook.Unity.AccessToken.CurrentAccessToken.UserId ;    } }
	public string m_UserRegenID      // 玩家RegenID
    {
        get
        {
            // Reversing puts the ID's trailing zeros in front, and the "1" prefix keeps them from
            // vanishing on parse; for example "120" becomes "1021".
            string _stringNumber = "1" + new string(m_UserID.Reverse().ToArray());
            long _longNumber = long.Parse(_stringNumber) + 12768246;
            // Worked example: UserId "123" reverses to "321", the prefix gives "1321", 1321 +
            // 12768246 = 12769567, and Convert.ToString returns lowercase hex "c2d91f".
            return Convert.ToString(_longNumber, 16);
        }
    }
	//FB初始化
	public void InitialFacebook( Action<bool> _InitialReaction = null )
	{
		// Stored before Init so that InitCallback, which the SDK calls later, can answer the same
		// caller.
		InitialReaction = _InitialReaction ;
		if ( Facebook.Unity.FB.IsInitialized == false )
		{
			Facebook.Unity.FB.Init( 
				InitCallback , 
				OnHideUnity,null
			);
		}
		else
		{
			// When the SDK is already initialized, no Init call is made, and the caller is
			// answered with true straight after ActivateApp.
			Facebook.Unity.FB.ActivateApp() ;
			if ( InitialReaction != null )
			{ InitialReaction.Invoke( true ) ; InitialReaction = null ; }
			return ;
		}
	}
	private void InitCallback()
	{
		// The Init callback carries no result, so the SDK's IsInitialized flag decides whether the
		// caller gets true or false.
		if ( Facebook.Unity.FB.IsInitialized == true )
		{
			Facebook.Unity.FB.ActivateApp() ;
			if ( InitialReaction != null )
			{ InitialReaction.Invoke( true ) ; InitialReaction = null ; }
			return ;
		}
		else
		{
			if ( InitialReaction != null )
			{ InitialReaction.Invoke( false ) ; InitialReaction = null ; }
			return ;
		}
	}


	/// <summary>
	/// Handed to FB.Init. It sets timeScale to 0 while an SDK overlay hides the game and to 1 when
	/// the game is shown again, so any other prior timeScale is not restored.
	/// </summary>
	private void OnHideUnity( bool _IsGameShown ) 
	{         
		if ( !_IsGameShown )
		{ Time.timeScale = 0 ; }
		else 
		{ Time.timeScale = 1 ; }
	}
	//FB登入
	public void LoginFacebook( Action<bool> _LoginReaction  = null )
	{
		// Kept in the field so that a deferred login through LoginIniReaction can pass the same
		// callback back into LoginFacebook.
		LoginReaction = _LoginReaction ;
		//確認初始化
		if ( m_IsInitialized == true )
		{
			// Asks for profile, email and friend-list read permissions in one login dialog; the
			// friends Graph query depends on user_friends.
			List<string> _Readpremis  = new List<string>();
			_Readpremis.Add( "public_profile" );
			_Readpremis.Add( "email");
			_Readpremis.Add( "user_friends");
			Facebook.Unity.FB.LogInWithReadPermissions( _Readpremis , AuthCallback ) ;
		}
		else
		{ InitialFacebook( LoginIniReaction ) ; }
	}
	/// <summary>
	/// Retries the login after a successful init, with or without a waiting callback.
	/// </summary>
	private void LoginIniReaction( bool _IsSuccess )
	{
		// On failure the original login callback receives false and is cleared, which ends the
		// init-then-login chain.
		if ( _IsSuccess == true )
		{ LoginFacebook( LoginReaction ) ; }
		else
		{ if ( LoginReaction != null ){ LoginReaction.Invoke( false ); LoginReaction = null ; } }
	}
	private void AuthCallback( ILoginResult _Result )                                    //讓玩家取得權限
	{
		// Success is judged by the SDK's IsLoggedIn after the dialog rather than by the result
		// object, so an existing session reports true even if the dialog itself returned nothing
		// new.
		if ( Facebook.Unity.FB.IsLoggedIn ) 
		{
			AccessToken _Token = AccessToken.CurrentAccessToken ;
			string perms = string.Empty ;
			_Token.Permissions.ToList().ForEach( (string x) => {
				perms = perms + x + " ";
			} ) ;
			if ( LoginReaction != null ){ LoginReaction.Invoke( true ) ; LoginReaction = null ; }
		}
		else
		{ if ( LoginReaction != null ){ LoginReaction.Invoke( false ); LoginReaction = null ; } }
	}

	/* ----------登入---------- */
	//請求使用者暱稱(需要權限)
	public void RequestUserName( Action<bool,string> _RequestNameReaction = null )
	{
		RequestNameReaction = _RequestNameReaction ;
		// Without a session, the request goes through login first; NameLoginReaction then calls
		// RequestUserName again with the stored callback.
		if ( Facebook.Unity.FB.IsLoggedIn )
		{ Facebook.Unity.FB.API( "/me?fields=name"  , HttpMethod.GET , GetNameHandler , null ) ; }
		else
		{ LoginFacebook( NameLoginReaction ) ; }
	}
	private void NameLoginReaction( bool _IsSuccess )
	{
		// It re-enters only when a callback is pending; with no callback, nothing is requested
		// after login.
		if ( _IsSuccess == true )
		{ if ( RequestNameReaction != null ){ RequestUserName( RequestNameReaction ) ; } }
		else
		{ if ( RequestNameReaction != null ){ RequestNameReaction.Invoke( false , string.Empty ) ; RequestNameReaction = null ; } }
	}

	private void GetNameHandler( IGraphResult _Result )
	{
		if ( _Result.Error != null )
		{ if ( RequestNameReaction != null ){ RequestNameReaction.Invoke( false , string.Empty ) ; RequestNameReaction = null ; } }
		else
		{
			string _TempName = string.Empty ;
			// A missing or unreadable "name" entry throws and is swallowed, leaving the name
			// empty. The caller's success flag is simply whether a non-empty name was read.
			try{ _TempName = _Result.ResultDictionary[ "name" ].ToString() ; }
			catch( Exception ){ }
			if ( RequestNameReaction != null){ RequestNameReaction.Invoke( !string.IsNullOrEmpty( _TempName ) , _TempName ) ; RequestNameReaction = null ; }
		}
	}

	//請求朋友名單 
	public void RequestUserFriends( Action<bool,List<DataCenter.FriendData>> _RequestFriendsReaction )
	{
		//取得朋友群表
		RequestFriendsReaction = _RequestFriendsReaction ;
		// Asks for at most 200 friends in a single call; further pages are not requested.
		if ( Facebook.Unity.FB.IsLoggedIn )
		{ Facebook.Unity.FB.API( "/me?fields=friends.limit(200)"  , HttpMethod.GET , GetFriendsHandler , null ) ; }
		else
		{ LoginFacebook( FriendsLoginReaction ) ; }
	}
	private void FriendsLoginReaction( bool _IsSuccess )
	{
		if ( _IsSuccess == true )
		{ if ( RequestFriendsReaction != null ){ RequestUserFriends( RequestFriendsReaction ) ; } }
		else
		{ if ( RequestFriendsReaction != null ){ RequestFriendsReaction.Invoke( false , null ) ; RequestFriendsReaction = null ; } }
	}

	private void GetFriendsHandler( IGraphResult _Result )
	{ 
		if ( _Result.Error != null )
		{ if ( RequestFriendsReaction != null ){ RequestFriendsReaction.Invoke( false , null ) ; RequestFriendsReaction = null ; } }
		else
		{
			//======================================================
            //資料正確
            List<DataCenter.FriendData> _FriendsDataList = new List<DataCenter.FriendData>();
			// Expected shape: result["friends"]["data"] is a list of dictionaries, each with "id"
			// and "name". Any exception stops the loop and is swallowed, leaving the friends
			// parsed so far.
			try
			{
				Dictionary<string, object> _Friends = _Result.ResultDictionary[ "friends" ] as Dictionary<string , object> ;
				List<object> _FriendsList = new List<object>() ;
				_FriendsList = (List<object>)_Friends[ "data" ] ;
				for( int i = 0 ; i < _FriendsList.Count ; i++ )
				{
					DataCenter.FriendData _Friend = new DataCenter.FriendData() ;
					// The Graph id becomes m_SNSID, which RequestSendGift later uses as the
					// app-request recipient.
					_Friend.m_SNSID = ((Dictionary<string,object>)_FriendsList[ i ])[ "id" ].ToString() ;
					_Friend.m_Name = ((Dictionary<string,object>)_FriendsList[ i ])[ "name" ].ToString() ;
					
					_FriendsDataList.Add(_Friend);
				}
			}
			catch( Exception ){ }
			// Reports true even when parsing stopped partway, passing whatever was collected,
			// possibly an empty list.
			RequestFriendsReaction.Invoke( true , _FriendsDataList ) ;
		}
	}

	/* ---------- 邀請朋友 ---------- */
	//同步回傳
	public void RequestInviteFriend( List<string> _FriendToken )
	{
		// The arguments are message, recipient IDs, no filters, no exclusions, 5 as maxRecipients,
		// no data, localized title, and a result handler whose body is empty.
		Facebook.Unity.FB.AppRequest( LanguageParser.GetText( "FBInviteMessage" ) , _FriendToken , null , null , 5 , null , LanguageParser.GetText( "FBInviteWindowTitle" ) , RequestInviteFriendReaction ) ;
	}
    //開啟邀請視窗
    public void OpenInviteWindow()
    {
        FB.Mobile.AppInvite(new Uri("https://fb.me/YOUR_APP_LINK_ID"), null, null);
    }
	private void RequestInviteFriendReaction( IAppRequestResult _Result ){}

	/* ---------- 詢問金錢 ---------- */
	//同步回傳
	public void OpenAskGoldWindow( )
	{
		// With no recipients and the "app_users" filter, the player picks up to 5 friends from
		// those who use the app.
		List<object> _filters = new List<object>();
		_filters.Add("app_users");
		Facebook.Unity.FB.AppRequest( LanguageParser.GetText( "FBNeedGoldTitle" ) , null , _filters , null , 5 , null , LanguageParser.GetText( "FBNeedGoldMessage" ) , null ) ;
	}

	/* ---------- 送禮 ---------- */
	public void RequestSendGift( List<DataCenter.FriendData> _friends , Action<bool> _sendGiftReaction = null )
	{
		SendGiftReaction = _sendGiftReaction;
		// Recipients are the chosen friends' m_SNSID values, the Graph ids read in
		// GetFriendsHandler.
		Facebook.Unity.FB.AppRequest( LanguageParser.GetText( "SendCoinMessage" ) , _friends.Select(x => x.m_SNSID) , null , null , 5 , null , LanguageParser.GetText("SendCoinTitle") , RequestSendGiftReaction ) ;
	}
	private void RequestSendGiftReaction( IAppRequestResult _result )
	{
		
		// Only a result with no error that was not cancelled invokes the callback with true. An
		// error or a cancel just clears the field, so the caller never receives false.
		if ( SendGiftReaction != null && _result.Error == null && !_result.Cancelled) 
		{ 
			SendGiftReaction.Invoke( true ); 
			SendGiftReaction = null ; 
		}else{ SendGiftReaction = null;  }
	}

	/* ----------取得圖片---------- */
	//取得自己照片
	public void RequestUserImage( Action<Sprite> _RequestImageReaction )
	{ StartCoroutine( LoadLocalUserImageCoroutine(  _RequestImageReaction ) ) ; }

	private IEnumerator LoadLocalUserImageCoroutine( Action<Sprite> _GetImageAction  )
	{
		// m_UserID reads the access token, so this download needs a logged-in session.
		string _url = "https://graph.facebook.com/"+m_UserID+"/picture?width=100&height=100";
		WWW www = new WWW( _url ) ;
		yield return www;
		if( www.error == null )
		{
			Texture2D _ImageTexture = www.texture ;
			// The Sprite spans the whole texture with a centre pivot. On a download error the
			// callback receives null instead.
			Sprite _ImageSprite = Sprite.Create( _ImageTexture , new Rect( 0f , 0f , _ImageTexture.width , _ImageTexture.height ) , new Vector2( 0.5f , 0.5f ) ) ;
			_GetImageAction.Invoke( _ImageSprite ) ;
		}
		else
		{ _GetImageAction.Invoke( null ) ; }
	}

	//取得朋友照片
	public void RequestFBUserImage( string _FacebookUID , Action<Sprite> _GetImageAction )
	{ StartCoroutine( LoadFBUserImageCoroutine(  _FacebookUID , _GetImageAction ) ) ; }

	private IEnumerator LoadFBUserImageCoroutine( string _FacebookUID , Action<Sprite> _GetImageAction  )
	{
		// Same 100x100 Graph picture download as the local-user version, but for any given
		// Facebook ID, and it does not depend on the current token.
		string _url = "https://graph.facebook.com/"+_FacebookUID+"/picture?width=100&height=100";
		WWW www = new WWW( _url ) ;
		yield return www;
		if( www.error == null )
		{
			Texture2D _ImageTexture = www.texture ;
			Sprite _ImageSprite = Sprite.Create( _ImageTexture , new Rect( 0f , 0f , _ImageTexture.width , _ImageTexture.height ) , new Vector2( 0.5f , 0.5f ) ) ;
			_GetImageAction.Invoke( _ImageSprite ) ;
		}
		else
		{ _GetImageAction.Invoke( null ) ; }
	}
	//取得URL照片
	public void RequestURLImage( string _URL , Action<Sprite> _GetImageAction )
	{ StartCoroutine( LoadURLImageEnumerator(  _URL , _GetImageAction ) ) ; }

	private IEnumerator LoadURLImageEnumerator( string _URL , Action<Sprite> _GetImageAction  )
	{
		string _url = _URL ;
		WWW www = new WWW( _url ) ;
		yield return www;
		if( www.error == null )
		{
			Texture2D _ImageTexture = www.texture ;
			Sprite _ImageSprite = Sprite.Create( _ImageTexture , new Rect( 0f , 0f , _ImageTexture.width , _ImageTexture.height ) , new Vector2( 0.5f , 0.5f ) ) ;
			_GetImageAction.Invoke( _ImageSprite ) ;
		}
		else
		{ _GetImageAction.Invoke( null ) ; }
	}

	/* ---------- 數值推廣 ---------- */
	//通關Tutorial
	public void AppEvents_Tutorial()
	{
		// Every app-event method below does nothing when the SDK is not initialized, so events
		// logged before InitialFacebook completes are lost.
		if( FB.IsInitialized == true )
		{
			var _eventParams = new Dictionary<string, object>();
			_eventParams["fb_content_type"] = "Completed Tutorial";
			FB.LogAppEvent (
				AppEventName.CompletedTutorial,
				parameters: _eventParams 
			) ;
		}
	}

	// 遊戲內註冊ID完成
	public void AppEvents_RegisterIDComplete()
	{
		if( FB.IsInitialized == true )
		{
			var _eventParams = new Dictionary<string, object>();
			_eventParams["fb_content_type"] = "Register ID Complete";
			FB.LogAppEvent (
				"Register ID Complete",
				parameters: _eventParams 
			) ;
		}
	}

	// 玩家升級
	public void AppEvents_Level (string level) 
	{
		if( FB.IsInitialized == true )
		{
			var _eventParams = new Dictionary<string, object>();
			// The level string is sent as the standard fb_level parameter of the SDK's
			// achieved-level event.
			_eventParams["fb_level"] = level;
			FB.LogAppEvent (
				AppEventName.AchievedLevel,
				parameters: _eventParams 
			) ;
		}
	}

	// 使用角色
	public void AppEvent_UseRole(string roleID)
	{
		if( FB.IsInitialized == true )
		{
			var _eventParams = new Dictionary<string, object>();
			_eventParams["fb_content_type"] = "Use Role";
			_eventParams["fb_content_id"] = roleID;
			// The event name embeds the role ID, so each role logs under its own name; for example
			// roleID "12" logs "Role 12".
			string _eventName = "Role " + roleID;
			FB.LogAppEvent (
				_eventName,
				parameters: _eventParams 
			) ;
		}
	}

	// 通關任一關卡
	public void AppEvents_Stage( string stage )
	{
		if( FB.IsInitialized == true )
		{
			var _eventParams = new Dictionary<string, object>();
			_eventParams["fb_content_type"] = "Completed Stage";
			_eventParams["fb_content_id"] = stage;
			FB.LogAppEvent (
				"Completed Stage",
				parameters: _eventParams 
			) ;
		}
	}

	// 玩家購買商品消耗歐幣
	public void AppEvent_PurchasedItem( string item )
	{
		if( FB.IsInitialized == true )
		{
			var _eventParams = new Dictionary<string, object>();
			_eventParams["fb_content_type"] = "Purchased Item";
			_eventParams["fb_content_id"] = item;
			string _eventName = "Item " + item;
			// The 1 is the event's valueToSum, so each purchase adds one under its "Item <id>"
			// event name.
			FB.LogAppEvent (
				_eventName,
				1,
				parameters: _eventParams 
			) ;
		}
	}

	// 玩家充值代幣
	public void AppEvent_PurchasedEmerald( string item , string currency , float price )
	{
		if( FB.IsInitialized == true )
		{
			// A purchase is logged only with a non-empty item, a non-null currency and a price
			// above 0; a price of 0 or less skips logging entirely.
			if( item != string.Empty && currency != null && price > 0.0f )
			{
				var _eventParams = new Dictionary<string, object>();
				_eventParams["Purchased Emerald"] = item;
				// LogPurchase takes the amount and currency code, and the item travels in a custom
				// parameter keyed by the purchase type.
				FB.LogPurchase(
					price,
					currency,
					_eventParams);
			}			
		}
	}

    /* ---------- 自定義數值推廣 ---------- */

    // 玩家充值超值包
    public void AppEvent_BuyJuniorPackage(string item , string currency , float price)
    {
        if (FB.IsInitialized == true)
        {
            // Same guard as the emerald purchase; only the parameter key differs, which separates
            // package purchases from emerald ones in the logged data.
            if (item != string.Empty && currency != null && price > 0.0f)
            {
                var _eventParams = new Dictionary<string, object>();
                _eventParams["Purchased Junior Package"] = item;
                FB.LogPurchase(
                    price,
                    currency,
                    _eventParams);
            }
        }
    }

    // 玩家遊戲開始
    public void AppEvent_StartGame()
	{
		if( FB.IsInitialized == true )
		{
			var _eventParams = new Dictionary<string, object>();
			_eventParams["fb_content_type"] = "Start Game";
			FB.LogAppEvent (
				"Start Game",
				parameters: _eventParams 
			) ;
		}
	}

	// 玩家登入成功
	public void AppEvent_LoginSuccess()
	{
		if( FB.IsInitialized == true )
		{
			var _eventParams = new Dictionary<string, object>();
			_eventParams["fb_content_type"] = "Login Success";
			FB.LogAppEvent (
				"Login Success",
				parameters: _eventParams 
			) ;
		}
	}

	// Next Day Login
	public void AppEvent_NextDayLogin()
	{
		if( FB.IsInitialized == true )
		{
			var _eventParams = new Dictionary<string, object>();
			_eventParams["fb_content_type"] = "Next Day Login";
			FB.LogAppEvent (
				"Next Day Login",
				parameters: _eventParams 
			) ;
		}
	}

	// FB綁定完成
	public void AppEvent_FBBindingSuccess()
	{
		if( FB.IsInitialized == true )
		{
			var _eventParams = new Dictionary<string, object>();
			// Logs the SDK's standard complete-registration event name as a plain string, with the
			// same text as its content type.
			_eventParams["fb_content_type"] = "fb_mobile_complete_registration";
			FB.LogAppEvent (
				"fb_mobile_complete_registration",
				parameters: _eventParams 
			) ;
		}
	}

	// 購買青色球必殺技道具
	public void AppEvent_PurchasedLimitOrb()
	{
		if( FB.IsInitialized == true )
		{
			var _eventParams = new Dictionary<string, object>();
			_eventParams["fb_content_type"] = "Purchased Limit Orb";
			FB.LogAppEvent (
				"Purchased Limit Orb",
				parameters: _eventParams 
			) ;
		}
	}

	/// <summary>
	/// Logs "Purchased Limit Clothes" with the same text as its content type, in the same way as
	/// the limit-orb event above.
	/// </summary>
	public void AppEvent_PurchasedLimitClothes()
	{
		if( FB.IsInitialized == true )
		{
			var _eventParams = new Dictionary<string, object>();
			_eventParams["fb_content_type"] = "Purchased Limit Clothes";
			FB.LogAppEvent (
				"Purchased Limit Clothes",
				parameters: _eventParams 
			) ;
		}
	}
		
}
