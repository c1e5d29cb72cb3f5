/*
 * Each click flips a stored two-value state without changing anything in the scene.
 */
using UnityEngine;

public class TwoAquariumState : MonoBehaviour {

	public TwoState _State;

	public void OnClick()
	{
		if (_State == TwoState.Press) 
		{
			_State = TwoState.Popup;
			return;
		}
		_State = TwoState.Press;
	}

	public enum TwoState
	{
		Press,
		Popup
	}
}
