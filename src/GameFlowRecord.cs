/*
 * Reports each game-flow event to the server as a progress log packet holding the player id and
 * the event's integer value.
 */
using UnityEngine;

public class GameFlowRecord : MonoBehaviour {
	
	
	public void SendFlowEvent( GameFlowEvent _Event ) {
		Packet.ProgressLogReq tSend = new Packet.ProgressLogReq();
		tSend.account_sid = MonoSingleton<SocketNetManager>.Instance.m_PlayerID;
		tSend.progress_id = ( int )_Event;
		MonoSingleton<SocketNetManager>.Instance.RequestSendPak( tSend );
	}

}
