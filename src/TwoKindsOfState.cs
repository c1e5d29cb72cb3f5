/*
 * Each click switches between the Press and Popup children, showing the one for the new state.
 */
using UnityEngine;

public class TwoKindsOfState : MonoBehaviour {

	public TwoState _State;

	public void OnClick()
	{
		if (_State == TwoState.Press) 
		{
			// A missing child makes Find return null, and this line throws.
			transform.Find ("Popup").gameObject.SetActive (true);
			transform.Find ("Press").gameObject.SetActive (false);
			_State = TwoState.Popup;
			return;
		}

		transform.Find ("Press").gameObject.SetActive (true);
		transform.Find ("Popup").gameObject.SetActive (false);
		_State = TwoState.Press;
	}

	public enum TwoState
	{
		Press,
		Popup
	}
}
