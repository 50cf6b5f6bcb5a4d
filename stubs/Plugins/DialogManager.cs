// Stand-in for UnityNativeDialogPlugin's DialogManager (the native dialog plug-in), written from the game's calls.
using System;
using UnityEngine;

// Prints the dialog and waits for the player's `dialog` command (DialogManager.Answer).
public class DialogManager : MonoBehaviour
{
	static DialogManager s_instance;

	string m_close = "CLOSE";
	Action<bool> m_callback;

	public static DialogManager Instance
	{
		get
		{
			if (s_instance == null) {
				GameObject go = new GameObject("DialogManager");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<DialogManager>();
			}
			return s_instance;
		}
	}

	// labels of the buttons: decide and cancel of a select dialog, close of a submit dialog
	public void SetLabel(string decide, string cancel, string close)
	{
		m_close = close;
	}

	// a message with one button (close); pressing it calls del with true
	public void ShowSubmitDialog(string msg, Action<bool> del)
	{
		EngineHost.Print("dialog: " + msg + " [" + m_close + "]");
		m_callback = del;
	}

	// Not part of the plug-in: the player's `dialog` command answers the open dialog and closes it.
	// The submit dialog has only its close button, so either answer presses that one (true).
	// Returns false when no dialog is open.
	public static bool Answer(bool decided)
	{
		if (s_instance == null || s_instance.m_callback == null) return false;
		Action<bool> callback = s_instance.m_callback;
		s_instance.m_callback = null;
		callback(true);
		return true;
	}
}
