using UnityEngine;

/// <summary>
/// Interface of clip board.
/// </summary>
public interface IBoard
{
	void SetText(string str);
	string GetText();
}


/// <summary>
/// Clip board class.
/// </summary>
public class UniClipboard 
{
	static IBoard _board = null;

	static IBoard board
	{
		get
		{
			if (_board == null) {
				#if (UNITY_EDITOR)
				_board = new EditorBoard();
				#else
				_board = new AndroidBoard();
				#endif
			}

			return _board;
		}
	}

	/// <summary>
	/// Sets the text the clip board.
	/// </summary>
	/// <param name="str">String.</param>
	public static void SetText(string str)
	{
		Debug.Log("SetText");
		board.SetText(str);
	}

	/// <summary>
	/// Gets the text from the clip board.
	/// </summary>
	/// <returns>The text.</returns>
	public static string GetText()
	{
		return board.GetText();
	}
}


/// <summary>
/// Editor board.
/// </summary>
class EditorBoard:IBoard
{
	public void SetText(string str)
	{
		UnityEngine.GUIUtility.systemCopyBuffer = str;
	}

	public string GetText()
	{
		return UnityEngine.GUIUtility.systemCopyBuffer;
	}
}


/// <summary>
/// Android board.
/// </summary>
class AndroidBoard:IBoard
{
	AndroidJavaClass cb = new AndroidJavaClass ("jp.ne.donuts.uniclipboard.Clipboard");
	public void SetText(string str)
	{
		Debug.Log("Set Text At AndroidBoard: " + str);
		cb.CallStatic("setText", str);
	}

	public string GetText()
	{
		return cb.CallStatic<string>("getText");
	}
}
