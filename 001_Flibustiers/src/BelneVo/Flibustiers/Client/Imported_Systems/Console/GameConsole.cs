/*
 * Debug console screen that takes over Unity's log handler in Awake and shows each message while
 * still forwarding it to the previous handler. Messages live in a 1000-slot ring buffer (_entires,
 * _start, _count). FillMessages maps the scroll position to entries at 64 units a row and reuses a
 * fixed pool of row widgets. The input field keeps a command history for Up and Down, and
 * HandleFileLog appends entries to a file that OnDestroy closes.
 */
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace BelneVo.Flibustiers.Client.Imported_Systems.Console {

public class GameConsole : MonoBehaviour, ILogHandler
{
    
	#region Members

    [SerializeField] private InputField _inputField = null;
	[Group("Content")]
    [SerializeField] private ScrollRect _scrollView = null;
	[SerializeField] private Transform _contentContainer = null;
	/// <summary>
	/// Fixed pool of row widgets, which caps how many entries are visible at once. FillMessages
	/// needs at least one because it reads the first row's x position.
	/// </summary>
	[SerializeField] private GenericBindableWidget[] _messageObjects = null;

	[Group("Description")]
    [SerializeField] private ScrollRect _descriptionScrollView = null;
	[SerializeField] private Text _descritpionLabel = null;
	[SerializeField] private GameObject _descritpionObject = null;

	[SerializeField] private GameObject _comboBoxDropDown = null;

    private bool _isInit = false;
    private List<string> _enteredCommandsHistory = new List<string>();
    private int _historyIndex = 0;

    private ILogHandler _defaultLogHandler;

	/// <summary>
	/// _start is the array slot of the oldest entry, and _count is the number of stored entries, at
	/// most the array length.
	/// </summary>
	private int _start = 0;
	private int _count = 0;

	private int _filteredCount = 0;

	private bool _scrollToEnd = false;
	private bool _scrollDownEnabled = false;

    private float _lastYPosition;

	/// <summary>
	/// The previous handler is saved before being replaced so that LogFormat and LogException can
	/// forward to it. Rows stay hidden until FillMessages shows them.
	/// </summary>
	private void Awake() {
		_defaultLogHandler = Debug.unityLogger.logHandler;
		Debug.unityLogger.logHandler = this;

		foreach (var messageObject in this._messageObjects) {
			messageObject.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// TestTools is created here rather than in Awake. Update relies on that, because Unity runs
	/// OnEnable before an enabled component's first Update.
	/// </summary>
	private void OnEnable() {
		this._inputField.text = string.Empty;
		this._scrollToEnd = true;

		this.FillMessages(resetPosition: true);

		if (this._testTools == null) {
			this._testTools = new TestTools();
		}

		this._testTools.OnEnable();
	}

	private void OnDestroy() {
		Application.logMessageReceived -= LogHandler;
		if (ReferenceEquals(Debug.unityLogger.logHandler, this)) {
			Debug.unityLogger.logHandler = _defaultLogHandler;
		}
		if (this._writer != null) {
			this._writer.Close();
		}
	}

	private void LateUpdate() {
		var lastYPosition = this._scrollView.content.localPosition.y;
		if (lastYPosition != this._lastYPosition) {
			this.FillMessages(resetPosition: false);
		}

        this._lastYPosition = lastYPosition;
    }

	private TestTools _testTools;

	private void Update() {
		this._testTools.Update();
	}

	#endregion

	#region Methods

	public void InitConsole() {
		this._isInit = true;
	}

	private void LogHandler(string message, string stacktrace, LogType type) {
		this.AddMessageToContainer(type, message, stacktrace);
	}

	private StreamWriter _writer = null;

	/// <summary>
	/// The file is opened in append mode on the first call, so earlier runs are kept and separated
	/// by the banner. Each entry is flushed at once.
	/// </summary>
	private void HandleFileLog(string condition, string stackTrace, LogType type) {
		if (_writer == null) {
			this._writer = File.AppendText(Path.Combine(Application.persistentDataPath, "log.txt"));
			this._writer.Write("\n\n=============== Game started ================\n\n");
		}

		string entry = string.Format("\n {0} {1} \n {2}\n {3}", 
			DateTime.Now, type, condition, stackTrace);
		this._writer.Write(entry);
		this._writer.Flush();
	}

    /// <summary>
    /// Nothing is shown for blank input, or when GetCommandsList gives null or an empty list.
    /// Matches are listed one per line in the details.
    /// </summary>
    public void TabButtonClick()
    {
        string input = _inputField.text;
        input = input.Trim();
        if (input == string.Empty)
            return;

        var commands = GetCommandsList(input);
        if (commands == null || commands.Count == 0)
            return;

        string message = string.Join("\n", commands.ToArray());
        AddMessage("Commands that start with '" + input + "' : ", message, true);
    }

    public void UpButtonClick()
    {
        string lastHistory = GetPrevHistory();

        if (lastHistory == string.Empty)
            return;

        _inputField.text = lastHistory;
    }

    public void DownButtonClick()
    {
        string nextHistory = GetNextHistory();

		if (nextHistory == string.Empty) {
			return;
		}

        _inputField.text = nextHistory;
    }

    public void EnterButtonClick()
    {
        string input = _inputField.text;
		if (input == string.Empty) {
			return;
		}

        ExecuteCommand(input);

        _inputField.text = string.Empty;
    }

    /// <summary>
    /// The input is split on single spaces and the empty pieces left by repeated spaces are
    /// dropped, and the first word is skipped: "give  gold 10" gives args "gold" and "10".
    /// </summary>
    public bool ExecuteCommand(string input)
    {
        input = input.Trim();
        AppendHistory(input);

        string[] splitArray = input.Split(new char[] { ' ' });

        var args = new List<string>();
        for (int i = 1; i < splitArray.Length; i++) {
            if (!string.IsNullOrEmpty(splitArray[i])) {
                args.Add(splitArray[i]);
            }
        }

        return true;
    }

    public List<string> GetCommandsList(string startWith = "")
    {
		return null;
    }

    /// <summary>
    /// With history "a","b" and index 2, successive calls return "b", then "a", then empty with the
    /// index held at 0.
    /// </summary>
    public string GetPrevHistory()
    {
        if (_historyIndex <= 0)
        {
            return string.Empty;
        }

        _historyIndex--;
        return _enteredCommandsHistory[_historyIndex];
    }

    public string GetNextHistory()
    {
        // Stops on the last command instead of stepping past it. On an empty history Count - 1 is
        // -1, so this also returns empty.
        if (_historyIndex >= _enteredCommandsHistory.Count - 1)
        {
            return string.Empty;
        }

        _historyIndex++;
        return _enteredCommandsHistory[_historyIndex];
    }

    private void AppendHistory(string command)
    {
        _enteredCommandsHistory.Add(command);
        _historyIndex = _enteredCommandsHistory.Count;
    }

    /// <summary>
    /// Add message to console
    /// </summary>
    /// <param name="message"></param>
    /// <param name="showDetails">Show details section</param>
	/// <param name="details">Expanded description</param>
    public void AddMessage(string message, string details = "", bool showDetails = false) {
		AddMessageToContainer(LogType.Log, message, details, showDetails);
    }

    public void AddWarning(string message, string details = "", bool showDetails = false) {
		AddMessageToContainer(LogType.Warning, message, details, showDetails);
    }

    public void AddError(string message, string details = "", bool showDetails = false) {
		AddMessageToContainer(LogType.Error, message, details, showDetails);
    }

	/// <summary>
	/// The slot after the newest entry is (_start + _count) % n. Once the buffer is full that slot
	/// equals _start, so the oldest entry is overwritten and _start moves on: with _start 0 and
	/// _count 1000, the slot is 0 and _start becomes 1.
	/// </summary>
	private void AddEntry(LogType type, string message, string details = "", bool showDetails = false) {
		int n = _entires.Length;
		int entryIndex = (_start + _count) % n;
		_count = Math.Min(_count + 1, n);

		if (entryIndex == _start && _count == n) {
			_start = (_start + 1) % n;
		}

		this._entires[entryIndex].Type = type;
		this._entires[entryIndex].Message = message;
		this._entires[entryIndex].Details = details;
		this._entires[entryIndex].ShowDetails = showDetails;

		this._filteredCount++;

		if (gameObject.activeInHierarchy) {
			this.FillMessages(resetPosition: true);
		}
	}

	public void Clear() {
		this._start = 0;
		this._count = 0;
		this._filteredCount = 0;

		this.FillMessages(resetPosition: true);
	}

	public void Close() { 
		gameObject.SetActive(false);
	}

	Entry[] _entires = new Entry[1000];

	/// <summary>
	/// Rows are 64 units tall: a scroll y of 200 gives startPos 3, so the first pooled row shows
	/// entry 3 at y -224 (3 × -64 - 32). Rows beyond the last entry or the pool size are hidden.
	/// </summary>
	private void FillMessages(bool resetPosition) {
		var delta = this._scrollView.content.localPosition.y / 64f;
		var startPos = Math.Abs((int)(delta));
		var x = this._messageObjects[0].transform.localPosition.x;

		int i = 0;
		for (int e = 0; i < this._messageObjects.Length && e < this._count - startPos; i++, e++) {
			int entryIndex = GetRecursiveEntryIndex(startPos + e);
			this._messageObjects[i].SetValue("Message", this._entires[entryIndex].Message);
			this._messageObjects[i].transform.localPosition = new Vector3(x, (startPos + i) * -64 - 32, 0);
			this._messageObjects[i].gameObject.SetActive(true);
		}

		for (int hideIndex = i; hideIndex < this._messageObjects.Length; hideIndex++) {
			this._messageObjects[hideIndex].gameObject.SetActive(false);
		}

		if (resetPosition && _scrollDownEnabled) {
			ScrollToEnd();
		}
	}

	/// <summary>
	/// Maps a position counted from the oldest entry to an array slot. Callers reach it only with
	/// _count above zero, and before the buffer fills _start is 0, so the position maps to itself.
	/// </summary>
	private int GetRecursiveEntryIndex(int index) {
		return (_start + index) % _count;
	}

	/// <summary>
	/// The panel is hidden only for a one-line message with no details. Null Details leaves the
	/// label text unchanged, and Details over 16384 characters keep their first 16377 plus a
	/// newline and three dots.
	/// </summary>
	internal void UpdateDescription(ref Entry entry) {
		if (entry.Message != null && !entry.Message.Contains("\n") && string.IsNullOrEmpty(entry.Details)) {
			_descritpionObject.SetActive(false);
		}
		else {
			_descritpionObject.SetActive(true);
		}

		if (entry.Details == null) {
			return;
		}

		if (entry.Details.Length > 16384) {
			_descritpionLabel.text = entry.Message + "\n\n" + entry.Details.Substring(0, 16377) + "\n...";
		}
		else {
			_descritpionLabel.text = entry.Message + "\n\n" + entry.Details;
		}
	}

	private void AddMessageToContainer(LogType type, string message, string details = "", bool showDetails = false)
	{
		AddEntry(type, message, details, showDetails);
	}

	public void ApplyFilter() {
		this._filteredCount = 0;

		for (int i = 0; i < this._count; i++) {
			int entryIndex = GetRecursiveEntryIndex(i);
		}


		FillMessages(resetPosition: true);
	}

    private void ScrollToEnd() {
		
	}

	private bool CheckArguments(string[] args, int amount) {
		if (args.Length != amount) {
			return false;
		}
		return true;
	}

    public void ToggleDescription(GenericBindableWidget message)
    {
        
    }

    public void HideDescription()
    {
        _descritpionObject.SetActive(false);
    }

    public void RegisterLogHandler()
    {
        Application.logMessageReceived += LogHandler;
    }

    #region Interface ILogHandler members


    /// <summary>
    /// The message is formatted once for the on-screen list, then the original format and arguments
    /// go to the previous handler unchanged.
    /// </summary>
    public void LogFormat(LogType logType, UnityEngine.Object context, string format, params object[] args)
    {
        AddMessageToContainer(logType, string.Format(format, args), string.Empty);
        _defaultLogHandler.LogFormat(logType, context, format, args);
    }

    public void LogException(Exception exception, UnityEngine.Object context)
    {
        _defaultLogHandler.LogException(exception, context);
    }
    #endregion

	#endregion

	internal struct Entry {
		public LogType Type;
		public string Message;

		public string Details;
		public bool ShowDetails;
	}
}

}
