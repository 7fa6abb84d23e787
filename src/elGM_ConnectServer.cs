/*
 * Queued message whose Update connects the net manager to the configured server IP and port. If
 * Connect returns false, it shows an OK box keyed ERROR_CONNECT, and Update always returns false.
 */
using UnityEngine;

public class elGM_ConnectServer : elGameMessage {

	public elGM_ConnectServer( bool disposable, float fDelayTime = 0.1f ) {
		_fDelayTime		= fDelayTime;
		m_bDisposable 	= disposable;
	}

	public override bool Update() {

		Debug.Log ("Server Connect - ip(" + elPlatformConfig._serverIP + ") port(" + elPlatformConfig._serverPort + ")");
		if(!elSingleton<elNetManager>.Instance.Connect( elPlatformConfig._serverIP, elPlatformConfig._serverPort, m_bDisposable ))
		{
			elSingleton<elNetManager>.Instance.ShowConnectMessageBox("ERROR_CONNECT", elE_MESSAGEBOX_TYPE.OK, null );
		}
		
		return false;
	}
}
