using UnityEngine;

/// <summary>
/// The project's NGUI button. NGUI sends OnClick to the clicked object; the button then calls
/// functionName on target (its own object when none is set) with Message as the argument.
/// </summary>
public class UIButtonMessage_seldatix : MonoBehaviour
{
	public GameObject	target;
	public string		functionName;
	public string		Message;

	void OnClick()
	{
		GameObject go = target;
		if( go == null )
		{
			go = gameObject;
		}
		go.SendMessage( functionName, Message, SendMessageOptions.DontRequireReceiver );
	}
}
