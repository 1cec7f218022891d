/*
 * Single-instance text input dialog. DoToggle shows the dialog and stores its callbacks, character
 * limit and keyboard type in static fields. OnInputChange truncates and filters the typed text,
 * then calls the change callback. OnConfirmClick calls the confirm callback and then hides the
 * dialog. Hiding calls the hide callback and clears the change and confirm callbacks.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIInputBox : UIBase {
	
	[SerializeField] private UILabel _titleLabel;
	[SerializeField] private UILabel _subtitleLabel;
	[SerializeField] private UILabel _textLabel;
	[SerializeField] private UIInput _textInput;
	[SerializeField] private GameObject _confirmButtonGO;

	public static string inputValue { get { return _instance._textInput.value; } }
	
	private static UIInputBox _instance;
	
	private static UnityAction _changedAction;
	private static UnityAction _confirmedAction;
	private static UnityAction _hidAction;

	/// <summary>
	/// This initial 7 only lasts until the first show, because DoToggle assigns its own value
	/// (default 6) on every show.
	/// </summary>
	private static int _maxNumChars = 7;
	
	private void Awake() {
		_instance = this;
	}
	
	protected override void ToggleUI(bool isShown = true) {
		base.ToggleUI(isShown);

		if (isShown) {
			// Each show leaves the confirm button visible but disabled, so callers must enable it
			// with ToggleConfirmButton.
			ToggleConfirmButton(false);
		} else {
			if (_hidAction != null) {
				_hidAction();
			}

			// The hide callback is not cleared, so a later hide without a new show calls it again.
			_changedAction = null;
			_confirmedAction = null;
		}
	}
	
	public static void DoToggle(bool isShown, UnityAction onChangeAction = null, UnityAction onConfirmAction = null, UnityAction onHideAction = null
	                            , int allowedCharacters = 6
	                            , UIInput.KeyboardType keyboardType = UIInput.KeyboardType.Default) {
		_instance.Toggle(isShown);
		
		// Hiding keeps the previous limit and keyboard type; only a show replaces them.
		if (isShown) {
			_instance._textInput.keyboardType = keyboardType;
			_changedAction = onChangeAction;
			_confirmedAction = onConfirmAction;
			_hidAction = onHideAction;
			_maxNumChars = allowedCharacters;
		}
	}

	public static void UpdateInput(string inputText, bool isInputSameAsLabel = true) {
		_instance._textLabel.text = inputText;
		// When false, the label shows the text but the input field starts empty.
		_instance._textInput.value = isInputSameAsLabel ? inputText : string.Empty;
	}

	public static void UpdateTitle(string title, string subtitle) {
		_instance._titleLabel.text = title;
		_instance._subtitleLabel.text = subtitle;
	}

	public static void ToggleConfirmButton(bool isEnabled = true) {
		// The button is always activated; isEnabled only changes its tint and collider, so a
		// disabled button stays visible but cannot be clicked.
		_instance._confirmButtonGO.SetActive(true);
		_instance._confirmButtonGO.GetComponent<UISprite>().color = isEnabled ? Color.white : Color.grey;
		_instance._confirmButtonGO.GetComponent<Collider>().enabled = isEnabled;
	}

	public void OnConfirmClick() {
		if (_confirmedAction != null) {
			// The confirm callback runs before hiding, so it can still read inputValue, and the
			// callbacks are still set at that point.
			_confirmedAction();
		}

		DoToggle(false);
	}

	public void OnInputChange() {
		if (_textInput.value.Length > 0) {
			string validInputString = _textInput.value;
			if (validInputString.Length > _maxNumChars) {
				// Remove(n) keeps the first n characters: "abcdefgh" with a limit of 6 becomes
				// "abcdef". Filtering runs after truncation, so rejected characters can leave
				// fewer than the limit.
				validInputString = validInputString.Remove(_maxNumChars);
			}
			
			for (int i = 0; i < validInputString.Length; i++) {
				string character = validInputString[i].ToString();
				if (!StringUtils.IsChinese(character) && !StringUtils.IsEngOrNum(character)) {
					validInputString = validInputString.Remove(i, 1);
					// Stepping back keeps i on the character that shifted into the removed slot:
					// in "a!b", removing "!" at index 1 and decrementing means index 1 next checks
					// "b".
					i--;
				}
			}

			_textInput.value = validInputString;
		}

		// The change callback runs even when the field is empty.
		if (_changedAction != null) {
			_changedAction();
		}
	}
}
