/*
 * Shows one log entry as a full-screen modal IMGUI window. Show creates a host GameObject,
 * attaches the popup and gives it the data, and OnGUI then draws the window every frame until the
 * close button destroys that GameObject. The window shows the entry's category with a colour
 * swatch, its level, a stack frame view, and the message text with a copy button.
 */
using UnityEngine;

namespace MAssist
{
  public class MLogPopup : MonoBehaviour
  {
    /// <summary>
    /// Stays false until initData runs, so OnGUI draws nothing for a popup added without data.
    /// </summary>
    private bool _inited = false;
    private MLogData _logData;

    private MLogStackFrameView _logStackFrameView;
    /// <summary>
    /// Scroll offset of the message area, kept across frames so IMGUI does not reset it on each
    /// redraw.
    /// </summary>
    private Vector2 _detailViewLogMessagePosition = Vector2.zero;

    /// <summary>
    /// The returned component lives on its own GameObject, and destroying that object is how the
    /// popup closes.
    /// </summary>
    public static MLogPopup Show(MLogData data)
    {
      GameObject logObj = new GameObject("[MAssist LogPopup]");
      MLogPopup logPopup = logObj.AddComponent<MLogPopup>();
      logPopup.initData(data);

      return logPopup;
    }

    public void initData(MLogData data)
    {
      _logData = data;
      _inited = true;
      _logStackFrameView = new MLogStackFrameView();
    }

    void Update()
    {
    }

    void OnGUI()
    {
      if (_inited)
      {
        MAssistSkinManager.SetDPI();
        GUI.skin = MAssistSkinManager.logViewerSkin;
        GUI.backgroundColor = MAssistSkinManager.brightGrayColor;
        // The window is inset 5 pixels on every side: with a scaled width of 800 it is drawn at x
        // 5 and is 790 wide.
        GUI.ModalWindow(2000, new Rect(5f, 5f, MAssistSkinManager.ModifyedSceneWidth - 10f , MAssistSkinManager.ModifyedSceneHeight-10f), windowFuction, new GUIContent(string.Empty), "Box");
      }
    }

    private void windowFuction(int id)
    {
      GUI.backgroundColor = MAssistSkinManager.grayColor;

      GUILayout.BeginVertical();
      GUILayout.BeginHorizontal();
      GUILayout.Box("Error Popup", GUILayout.ExpandWidth(true), GUILayout.Height(28f));
      if (GUILayout.Button("X", GUILayout.Width(30f), GUILayout.Height(28f)))
      {
        // Destroying the whole host object removes the popup and stops its OnGUI calls.
        Destroy(this.gameObject);
      }
      GUILayout.EndHorizontal();

      GUILayout.BeginHorizontal("Box", GUILayout.Height(28f));
      GUILayout.Space(5f);

      GUILayout.Label("Category : ");
      GUI.backgroundColor = MAssistSkinManager.darkGrayColor;
      GUILayout.BeginHorizontal("ZeroMarginBox", GUILayout.Height(20f));
      // This colour is in effect when the empty box below is drawn, so the box becomes a swatch in
      // the category's colour.
      GUI.backgroundColor = Debug.logCategory.GetCategoryColor(_logData.category.ToString());
      GUILayout.Box(string.Empty, GUILayout.Width(20f), GUILayout.Height(12f));
      GUILayout.Label(_logData.category.ToString(), "ZeroMarginLabel");
      GUILayout.EndHorizontal();
      GUILayout.Space(5f);

      GUILayout.Label("LogLevel : ");
      // A level other than the three listed draws no level label.
      switch (_logData.level)
      {
        case MLogLevel.INFO:
          GUI.backgroundColor = MAssistSkinManager.infoColor;
          GUILayout.Label("Info", MAssistSkinManager.LogLevelStyle, GUILayout.Width(30f), GUILayout.Height(16f));
          break;
        case MLogLevel.WARNING:
          GUI.backgroundColor = MAssistSkinManager.warnColor;
          GUILayout.Label("Warn", MAssistSkinManager.LogLevelStyle, GUILayout.Width(30f), GUILayout.Height(16f));
          break;
        case MLogLevel.ERROR:
          GUI.backgroundColor = MAssistSkinManager.errorColor;
          GUILayout.Label("Error", MAssistSkinManager.LogLevelStyle, GUILayout.Width(30f), GUILayout.Height(16f));
          break;
      }

      GUILayout.FlexibleSpace();
      GUILayout.EndHorizontal();

      _logStackFrameView.OnGUI(_logData);

      GUILayout.BeginVertical(GUILayout.MinHeight(50f));
      GUI.backgroundColor = MAssistSkinManager.grayColor;
      GUILayout.BeginHorizontal();
      if (GUILayout.Button("copy", GUILayout.ExpandHeight(true), GUILayout.Width(40f)))
      {
        // A temporary TextEditor holding the message is fully selected and copied, which puts the
        // message on the system clipboard.
        TextEditor t = new TextEditor();
        t.text = _logData.message;
        t.SelectAll();
        t.Copy();
      }
      _detailViewLogMessagePosition = GUILayout.BeginScrollView(_detailViewLogMessagePosition, "Box");
      GUILayout.TextArea(_logData.message, GUILayout.ExpandHeight(true));
      GUILayout.EndVertical();
      GUILayout.EndScrollView();
      GUILayout.EndHorizontal();

      GUILayout.EndVertical();

    }

    void OnDestroy()
    {
    }
  }
}
