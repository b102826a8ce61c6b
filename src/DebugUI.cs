/*
 * Draws an in-game debug overlay with Unity's immediate-mode GUI: a frame-rate readout, an
 * optional notice line, and a toggleable console that lists captured log lines and runs typed
 * commands. Awake sets up a virtual canvas 768 units high and the log buffer. Start hooks Unity's
 * log callback and two-finger gestures. Update samples the frame rate, and OnGUI draws everything
 * and reads input on each GUI event. Log text flows from OnLog through PushLog into a capped
 * linked list that OnGUI draws newest-first. Typed commands are split into a Command and offered
 * to every delegate registered through SubscribeProcessCmd.
 */
using System;
using System.Collections.Generic;

public class DebugUI : UnityEngine.MonoBehaviour
{
    public bool DrawFPS = true;
    public bool DrawMousePosInWorld = true;
    public bool DrawPing = true;
    public bool showDebug;
    public float FPSUpdateWaitTime; //FPS计数器刷新间隔，秒
    /// <summary>
    /// Static and only displayed here, in the FPS label; whatever sets it lives outside this class.
    /// </summary>
    public static float GameTime = 0;
    public bool DebugAchievement = false;
    public bool DebugTask = false;
    /// <summary>
    /// Command handlers, called in subscription order; the list is null until Awake creates it.
    /// </summary>
    protected System.Collections.Generic.List<ProcessCmdDelegate> mCmdProcesor;
    protected float mFPSWaitRemain; //FPS刷新倒数
    protected string mNotiyMsg = string.Empty;

    /// <summary>
    /// Virtual canvas height that layout rectangles are written in; std_w is derived from it in
    /// Awake so the canvas keeps the screen's aspect ratio.
    /// </summary>
    private int std_h = 768;
    private int std_w;


    protected bool mProcHistoryCmd;
    protected string mCommand;
    protected List<string> mCmdHistory = new List<string>();
    /// <summary>
    /// -1 means no history position yet; after a new command is stored it points one past the last
    /// entry.
    /// </summary>
    protected int mCmdHistoryIdx = -1;

    private float mFPSMin = 999;
    public string NotifyMsg
    {
        set { mNotiyMsg = value; }
    }

    public void SubscribeProcessCmd(ProcessCmdDelegate func)
    {
        mCmdProcesor.Add(func);
    }

    public void UnsubscribeProcessCmd(ProcessCmdDelegate func)
    {
        mCmdProcesor.Remove(func);
    }

    public void UnsubscribeAllProcessCmd()
    {
        mCmdProcesor.Clear();
    }

    /// <summary>
    /// 添加调试输出记录
    /// </summary>
    /// <param name="log"></param>
    public void PushLog(string log)
    {
        // Keeps at most 1000 entries: the 1001st push drops the oldest line, so the buffer behaves
        // as a sliding window.
        mLogList.AddLast(log);

        if (mLogList.Count > 1000)
            mLogList.RemoveFirst();
    }

    /// <summary>
    /// 清除调试输出
    /// </summary>
    public void Clear()
    {
        mLogList.Clear();
    }

    private void Awake()
    {
        // Screen.width*std_h is integer arithmetic, so on a 1920x1080 screen std_w = 1920*768/1080
        // = 1365, truncated.
        std_w = (int) (UnityEngine.Screen.width*std_h/UnityEngine.Screen.height);
        AchievementDataManager.AchievementTest = DebugAchievement;
        TaskDataManager.TaskTest = DebugTask;

        mCommand = string.Empty;
        mShowConsole = false;
        mLastFinger = -1;
        mTouchOPFrame = 0;
        mTouchTime = -1;

        // An unset inspector value of 0 falls back to sampling every half second.
        if (FPSUpdateWaitTime == 0)
            FPSUpdateWaitTime = 0.5f;
        mFPSWaitRemain = FPSUpdateWaitTime;


        if (mLogList == null)
            mLogList = new LinkedList<string>();

        mCmdProcesor = new List<ProcessCmdDelegate>();
    }

    string tmpStr0;
    string tmpStr;
    private void OnLog(string log, string stackTrace, UnityEngine.LogType type)
    {
        // Network trace lines are cut just after the "</color>)" marker; its 9 characters are kept
        // by end+9, and anything after it is dropped from the log.
        if (log.Contains("Send: ")||log.Contains("Receive: "))
        {
            int end=log.IndexOf("</color>)");
            if (end >= 0)
                log = log.Substring(0, end+9);
        }
        
        

        tmpStr0 = string.Format("[{0}] {1}", type.ToString(), log);
        PushLog(tmpStr0);

        // Only asserts, errors and exceptions get their stack trace pushed, one line per entry,
        // between separator lines; tmpStr gathers the same lines into one string for the tip
        // below.
        if (type == UnityEngine.LogType.Assert || 
            type == UnityEngine.LogType.Error || 
            type == UnityEngine.LogType.Exception)
        {
            PushLog("-------------------Call Stack:------------------");
            tmpStr = tmpStr0 + "[ff0000]{:";
            string[] lst = stackTrace.Split(new[] {"\n"}, StringSplitOptions.RemoveEmptyEntries);
            foreach (string s in lst)
            {
                PushLog(s);
                tmpStr += "\n" + s;
            }
            tmpStr += "}";
            PushLog("------------------------------------------------");

            // Matches the exception name in the message or in any stack line, then raises a UI tip
            // event carrying the full text.
            if (tmpStr.Contains("NullReferenceException"))
            {
                var tipinfo = new UITipShowInfo(Localization.Get("UITIP_HINT", true), tmpStr, new string[] {Localization.Get("UITIP_SUBMIT", true)}, null, null, null);
                tipinfo.m_FontSize = 30;
                Facade.Singleton().SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, tipinfo);
            }
        }
    }


    /// <summary>
    /// Maps a rectangle from the virtual canvas to screen pixels, with height never below 25
    /// pixels; on 1920x1080 with std_w 1365, x = 10 becomes 1920*10/1365 ≈ 14.1.
    /// </summary>
    UnityEngine.Rect Scale(UnityEngine.Rect rect)
    {
        return new UnityEngine.Rect()
        {
            x = UnityEngine.Screen.width*rect.x/std_w,
            width = UnityEngine.Screen.width*rect.width/std_w,
            y = UnityEngine.Screen.height*rect.y/std_h,
            height = UnityEngine.Mathf.Max(UnityEngine.Screen.height*rect.height/std_h, 25)
        };
    }

    private float GetHeightScale()
    {
        return UnityEngine.Screen.height/std_h;
    }

    private float GetWidthScale()
    {
        return UnityEngine.Screen.width/std_w;
    }

    int IsHeight;
    private void OnGUI()
    {
        // Global quality is polled only every 100 frames and shown at the start of the FPS label.
        if (UnityEngine.Time.frameCount % 100 == 0)
        {
            IsHeight = GlobalValueManager.GetGlobalQuality();
        }
        if (DrawFPS == true)
        {
            var fpsStyle = new UnityEngine.GUIStyle();
            fpsStyle.alignment = UnityEngine.TextAnchor.MiddleRight;
            fpsStyle.fontSize = 35;
            int fps = (int) mFPS;
            // Colour bands for the sampled rate: above 27 green, 25 to 27 yellow, 24 or below red.
            if (fps > 27)
                fpsStyle.normal.textColor = UnityEngine.Color.green;
            else if (fps > 24)
                fpsStyle.normal.textColor = UnityEngine.Color.yellow;
            else
                fpsStyle.normal.textColor = UnityEngine.Color.red;
            var r = new UnityEngine.Rect(UnityEngine.Screen.width - 100, 10, 80, 40);
            var stringfps = fps.ToString();
            // Shows quality, the latest sample, the running average of all samples
            // (mFPSCount/mFPSFrame) and GameTime.
            UnityEngine.GUI.Label(r, IsHeight+ " FPS: " + stringfps + " Cur"+((int)(mFPSCount/mFPSFrame))+" GameTime:"+GameTime, fpsStyle);
        }

        // With showDebug off, nothing below runs: no notice, console, scrolling, Enter or Tab
        // handling.
        if (showDebug == false)
            return;
        if (mNotiyMsg.Length > 0)
        {
            var r = new UnityEngine.Rect(20, 50, 200, 22);
            var style = new UnityEngine.GUIStyle();
            style.normal.textColor = UnityEngine.Color.green;
            style.alignment = UnityEngine.TextAnchor.MiddleLeft;
            UnityEngine.GUI.Label(r, mNotiyMsg, style);
        }

        bool execCmd = false;
        bool switchConsole = false;

        if (mShowConsole)
        {
            // Layout is in virtual units: the input row sits at gridy + 25 = 718, with three
            // 80-wide buttons in the last 230 units of the row.
            int height = std_h;
            int width = std_w;
            int gridx = 10;
            int gridy = height - 75;
            int gridw = width - 20;
            int gridh = 25;

            var dStyle = new UnityEngine.GUIStyle();
            dStyle.normal.textColor = UnityEngine.Color.green;
            dStyle.fontSize = (int) (dStyle.fontSize*GetHeightScale());
            dStyle.alignment = UnityEngine.TextAnchor.MiddleLeft;

            // Command input
            var lastCmd = mCommand;
            var r = Scale(new UnityEngine.Rect(gridx, gridy + 25, gridw - 230, gridh));
            mCommand = UnityEngine.GUI.TextField(r, mCommand);
            // Editing the text in any way other than a change of letter case marks the command as
            // newly typed, so it goes into history when run.
            if (mCommand.ToLower() != lastCmd.ToLower())
                mProcHistoryCmd = false;

            if (UnityEngine.GUI.Button(
                    Scale(
                        new UnityEngine.Rect(gridx + gridw - 230, gridy + 25, 80, gridh)),
                    "Enter"))
            {
                execCmd = true;
            }
            if (UnityEngine.GUI.Button(
                    Scale(
                        new UnityEngine.Rect(gridx + gridw - 230 + 80, gridy + 25, 80, gridh)),
                    "Close"))
            {
                switchConsole = true;
            }
            if (UnityEngine.GUI.Button(
                    Scale(
                        new UnityEngine.Rect(gridx + gridw - 230 + 160, gridy + 25, 80, gridh)),
                    "Clear"))
            {
                Clear();
            }

            // Debug output  
            gridy -= 4;
            // Log lines are drawn only above this y, so they never overlap the input row;
            // mLogBeginY starts here and scrolling shifts it.
            int limitY = gridy;
            if (mLogBeginY == 0)
                mLogBeginY = gridy;

            gridy = mLogBeginY;
            var bg = UnityEngine.GUI.backgroundColor;
            var c = UnityEngine.GUI.color;
            if (mLogList.Count > 0)
            {
                for (LinkedListNode<string> node = mLogList.Last;
                     node != null && gridy >= -5;
                     gridy -= 75, node = node.Previous)
                {
                    if (gridy < limitY)
                    {
                        string text = node.Value;
                        var r2 = Scale(new UnityEngine.Rect(gridx, gridy, gridw, gridh));
                        UnityEngine.GUI.Label(r2, text, dStyle);
                    }
                }
            }
            UnityEngine.GUI.color = c;
            UnityEngine.GUI.backgroundColor = bg;

            // Touch control
            if (UnityEngine.Input.touchCount == 1)
            {
                UnityEngine.Touch t = UnityEngine.Input.GetTouch(0);

                // One-finger drag scrolls the log: each move adds the negated vertical delta to
                // mLogBeginY, because screen y grows upward while GUI y grows downward.
                if (t.phase == UnityEngine.TouchPhase.Began)
                    mBeginTouchPos = t.position;
                else
                    if (t.phase == UnityEngine.TouchPhase.Ended)
                    {
                        mTouchEnd = true;
                    }
                    else
                    {
                        var movedPos = t.position - mBeginTouchPos;
                        mBeginTouchPos = t.position;
                        mLogBeginY += -(int) movedPos.y;
                    }
            }
            else
                if (UnityEngine.Input.touchCount == 0)
                {
                    if (UnityEngine.Input.GetMouseButton(0))
                    {
                        var mouse = new UnityEngine.Vector2(UnityEngine.Input.mousePosition.x,
                                                            UnityEngine.Input.mousePosition.y);

                        // After a release the anchor is reset to the current mouse position, so a
                        // new press does not jump by the distance moved while the button was up.
                        if (mTouchEnd == true)
                        {
                            mBeginTouchPos = mouse;
                            mTouchEnd = false;
                        }
                        var movedPos = mouse - mBeginTouchPos;
                        mBeginTouchPos = mouse;
                        mLogBeginY += -(int) movedPos.y;
                    }
                    else
                    {
                        mTouchEnd = true;
                    }
                }
        }
        else
            if (ShowDebugButton && UnityEngine.GUI.Button(Scale(new UnityEngine.Rect(50, 50, 60, 35)), "<<"))
            {
                // The "<<" button only appears once a two-finger gesture has set ShowDebugButton.
                switchConsole = true;
            }

        var evt = UnityEngine.Event.current;
        // Enter runs the command and Tab opens or closes the console, even when the console is
        // hidden.
        if (evt.type == UnityEngine.EventType.KeyDown)
        {
            if (evt.character == '\n')
                execCmd = true;
            else
                if (evt.keyCode == UnityEngine.KeyCode.Tab)
                    switchConsole = true;
        }

        if (execCmd == true)
        {
            ProcessCommand(mCommand);
            // A newly typed command is appended and the index is moved past the end; otherwise
            // only the index advances. Either way the input box is cleared afterwards.
            if (mProcHistoryCmd == false)
            {
                mCmdHistory.Add(mCommand);
                mCmdHistoryIdx = mCmdHistory.Count;
            }
            else
                mCmdHistoryIdx++;

            mProcHistoryCmd = false;
            mCommand = string.Empty;
        }

        if (switchConsole == true)
            mShowConsole = !mShowConsole;
    }

    /// <summary>
    /// 执行输入指令
    /// </summary>
    /// <param name="text"></param>
    private void ProcessCommand(string text)
    {
        int i = 0;

        var cmdObj = new Command();
        cmdObj.paramArray = new List<string>();
        // Splitting on single spaces keeps empty tokens, so "give  10" yields main "give" and
        // parameters "" and "10".
        string[] split = text.Split(' ');
        for (i = 0; i < split.Length; ++i)
        {
            var s = split[i];
            if (i == 0)
                cmdObj.main = s;
            else
                cmdObj.paramArray.Add(s);
        }

        bool validCmd = false;
        for (i = 0; i < mCmdProcesor.Count; ++i)
        {
            // Every handler is called, not just the first that accepts, and an empty main word
            // skips them all, so blank input logs "Invalid command!".
            if (cmdObj.main.Length > 0 && mCmdProcesor[i](cmdObj) == true)
                validCmd = true;
        }

        if (validCmd == false)
            PushLog("Invalid command!");
    }

    protected bool mShowConsole;
    protected Int32 mLastFinger;
    protected UnityEngine.Vector2 mBeginTouchPos;
    protected UnityEngine.Vector2 mMovedTouch;

    /// <summary>
    /// Newest entry at Last; shared by PushLog, Clear and OnGUI.
    /// </summary>
    protected LinkedList<string> mLogList;

    protected float mTouchTime;
    protected int mTouchOPFrame;

    protected int mFPS;

    /// <summary>
    /// GUI y of the newest log line; 0 means not yet placed, and OnGUI then seeds it from the
    /// layout.
    /// </summary>
    protected int mLogBeginY;
    protected UnityEngine.Vector2 mCurWorldPos;

    protected int mTouchScrolOffset;

    /// <summary>
    /// Set when a touch or mouse press ends, so the next mouse press re-anchors before scrolling.
    /// </summary>
    protected bool mTouchEnd;

    /// <summary>
    /// Sum and count of the FPS samples, used for the running average in the label.
    /// </summary>
    float mFPSCount;
    int mFPSFrame;
    private void Update()
    {
        mFPSWaitRemain -= UnityEngine.Time.deltaTime;
        if (mFPSWaitRemain <= 0)
        {

            mFPSFrame++;
            // Each sample reflects a single frame: a 0.02 s frame gives 50, however the other
            // frames in the interval went.
            mFPS = (int) (1/UnityEngine.Time.deltaTime);
            mFPSCount += mFPS;
            if (mFPS < mFPSMin && mFPSFrame > 20)
            {
                mFPSMin = mFPS;
            }
            mFPSWaitRemain = FPSUpdateWaitTime;
        }
    }

    void Start()
    {
        FingerGestures.OnTwoFingerTap += OnHandleTwoFingerTap;
        FingerGestures.OnTwoFingerSwipe += OnHandleTwoFingerSwipe;
        // Done in Start, after Awake has created mLogList, so log lines arriving through the
        // callback always have a buffer.
        UnityEngine.Application.RegisterLogCallback(OnLog);
    }

    void OnHandleTwoFingerTap(UnityEngine.Vector2 fingerPos, int tapCount)
    {
        UnityEngine.Debug.Log("OnHandleTwoFingerTap:" + fingerPos + " tapCount:" + tapCount);
        // Only a two-finger triple tap toggles the button; other tap counts are just logged.
        if (tapCount == 3)
        {
            ShowDebugButton = !ShowDebugButton;
        }
    }

    void OnHandleTwoFingerSwipe(UnityEngine.Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
    {
        UnityEngine.Debug.Log("OnTwoFingerSwipe:" + startPos + " direction:" + direction);
        if (direction == FingerGestures.SwipeDirection.Up)
        {
            ShowDebugButton = !ShowDebugButton;
        }
    }

    #region UnitTestModeMonker

    /// <summary>
    /// This is a Monker for C#, make it crash intendly
    /// </summary>
    [UnityEngine.ContextMenu("Fire Null Reference Bug")]
    public void SynchronizeProtocol()
    {
        // Reading a member through a null reference throws NullReferenceException on purpose,
        // which exercises the tip path in OnLog; it is run from the component's context menu.
        DebugUI aDebugUI = null;
        LogManager.Log("aDebugUI :" + aDebugUI.collider);
    }

    #endregion

    /// <summary>
    /// A parsed console line: the first word, then the remaining space-separated words in order.
    /// </summary>
    public struct Command
    {
        public string main;
        public List<string> paramArray;
    }

    /// <summary>
    /// Static, so every DebugUI instance shares the same visibility of the "&lt;&lt;" button.
    /// </summary>
    public static bool ShowDebugButton = false;

    /// <summary>
    /// A handler returns true if it recognised the command; if none does, the console logs an
    /// error.
    /// </summary>
    public delegate bool ProcessCmdDelegate(Command cmd);
}
