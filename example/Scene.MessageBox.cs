using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// The message box (UIMessageBox): title, text and the cancel, confirm and secondary buttons,
	/// hidden until a caller shows it. Single shows only CancelButton, Double adds ConfirmButton
	/// (x 0), Tripple adds SecondaryButton and moves ConfirmButton to x 100.
	/// </summary>
	static void BuildMessageBox()
	{
		UIMessageBox box = Obj("UIMessageBox", uiRoot).AddComponent<UIMessageBox>();
		GameObject panel = Panel(box);
		Set(box, "_titleLabel", Label(panel, "Title", string.Empty, 0f, 200f));
		Set(box, "_contentLabel", Label(panel, "Content", string.Empty, 0f, 50f));

		GameObject cancel = Button(panel, "CancelButton", box, "OnCancelClick", -250f, -150f);
		Label(cancel, "Label", "Cancel");
		GameObject secondary = Button(panel, "SecondaryButton", box, "OnSecondaryClick", -100f, -150f);
		Set(box, "_secondaryButtonGO", secondary);
		Set(box, "_secondaryLabel", Label(secondary, "Label", string.Empty));
		GameObject confirm = Button(panel, "ConfirmButton", box, "OnConfirmClick", 0f, -150f);
		Set(box, "_confirmButtonGO", confirm);
		Set(box, "_confirmLabel", Label(confirm, "Label", "OK"));

		// Answered by its buttons only: the back key would hide it without resuming time and pet.
		Set(box, "_allowBackPressed", false);
		panel.SetActive(false);
		Fill(box);
	}
}
