/*
 * Serializable data for a dialogue: its text, an ordered list of speaking roles with head and
 * action ids and facing, and a flag to pause.
 */
using UnityEngine;

[System.Serializable]
public class TalkContext {
	public string _dialogue;
	public System.Collections.Generic.List<DialogueRole> _dialogueRoles;
	public enum HEAD_DIRECTION
	{
		LEFT,
		RIGHT
	}
	public bool _isPauseGame = true;

	[System.Serializable]
	public class DialogueRole{
		public int _headId;
		public int _actionId;
		public HEAD_DIRECTION _headDirction;
	}
}
