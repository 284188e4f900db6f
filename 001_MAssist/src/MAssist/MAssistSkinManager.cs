/*
 * Holds the shared look of MAssist's windows as static state: colours, a GUI skin built in code on
 * first use and then kept, icons loaded from Resources and cached by name, and a DPI scale. SetDPI
 * sets both GUI.matrix and the scale that ModifyedSceneWidth and ModifyedSceneHeight divide by, so
 * those sizes match the drawn GUI only after it has run. The named style getters look up styles
 * that createSkin registers under the same names.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MAssist
{
  /// <summary>
  /// The look of MAssist's windows: the log viewer's skin and its named styles, the colours the
  /// windows tint their controls with, the icons, and the DPI scaling of the GUI.
  /// </summary>
  public static class MAssistSkinManager
  {
    /// <summary>
    /// Screens up to this density draw at scale 1; a 480 dpi screen, for example, gives a scale of
    /// 3.
    /// </summary>
    private const float BASE_DPI = 160f;
    private const string ICON_PATH = "MAssist/Icons/";

    public static Color darkGrayColor = new Color(0.25f, 0.25f, 0.25f);
    public static Color grayColor = new Color(0.4f, 0.4f, 0.4f);
    public static Color brightGrayColor = new Color(0.55f, 0.55f, 0.55f);
    public static Color lightGrayColor = new Color(0.7f, 0.7f, 0.7f);
    public static Color lightstGrayColor = new Color(0.85f, 0.85f, 0.85f);
    public static Color SkyColor = new Color(0.45f, 0.75f, 1f);
    public static Color SelectedGreenColor = new Color(0.4f, 0.8f, 0.4f);
    public static Color infoColor = new Color(0.6f, 0.8f, 1f);
    public static Color warnColor = new Color(1f, 0.8f, 0.2f);
    public static Color errorColor = new Color(1f, 0.35f, 0.3f);

    private static float _dpiScale = 1f;
    private static GUISkin _logViewerSkin;
    private static Dictionary<string, Texture2D> _iconDic = new Dictionary<string, Texture2D>();

    // the screen's size in GUI units once SetDPI has scaled the GUI
    public static float ModifyedSceneWidth
    {
      // For example, a 1080 pixel wide screen at scale 3 is 360 GUI units wide; before SetDPI
      // first runs the scale is 1 and this is the pixel width.
      get { return Screen.width / _dpiScale; }
    }

    public static float ModifyedSceneHeight
    {
      get { return Screen.height / _dpiScale; }
    }

    // scales the GUI so that controls keep one size on screens of any density
    public static void SetDPI()
    {
      // Only screens denser than BASE_DPI are scaled up, never down; a Screen.dpi of 0, which
      // Unity reports when it cannot tell the density, also gives 1.
      _dpiScale = Screen.dpi > BASE_DPI ? Screen.dpi / BASE_DPI : 1f;
      // Z stays 1, so only x and y of the controls drawn after this call are scaled.
      GUI.matrix = Matrix4x4.Scale(new Vector3(_dpiScale, _dpiScale, 1f));
    }

    // tool bar height: the editor's console is denser than the screen of a device
    public static float GetButtonHeight(bool isEditorMode)
    {
      return isEditorMode ? 22f : 30f;
    }

    public static GUISkin logViewerSkin
    {
      get
      {
        // Unity's == also reports true once the skin has been destroyed, so a destroyed skin is
        // built again.
        if (_logViewerSkin == null)
        {
          _logViewerSkin = createSkin();
        }
        return _logViewerSkin;
      }
    }

    public static GUIStyle Box { get { return logViewerSkin.box; } }
    public static GUIStyle Button { get { return logViewerSkin.button; } }
    /// <summary>
    /// GetStyle looks up the name given in createSkin's customStyles, so renaming a style there
    /// must be matched here.
    /// </summary>
    public static GUIStyle NoneBox { get { return logViewerSkin.GetStyle("NoneBox"); } }
    public static GUIStyle NameLabel { get { return logViewerSkin.GetStyle("NameLabel"); } }
    public static GUIStyle LogLevelStyle { get { return logViewerSkin.GetStyle("LogLevel"); } }
    public static GUIStyle LogItemStyle { get { return logViewerSkin.GetStyle("LogItem"); } }
    public static GUIStyle RightAlignButtonStyle { get { return logViewerSkin.GetStyle("RightAlignButton"); } }
    public static GUIStyle RightAlignLabelStyle { get { return logViewerSkin.GetStyle("RightAlignLabel"); } }

    public static Texture2D watchIcon { get { return icon("watch"); } }
    public static Texture2D downArrow { get { return icon("downArrow"); } }
    public static Texture2D leftArrow { get { return icon("leftArrow"); } }
    public static Texture2D extendArrowOpen { get { return icon("extendArrowOpen"); } }
    public static Texture2D extendArrowClose { get { return icon("extendArrowClose"); } }
    public static Texture2D penIcon { get { return icon("pen"); } }
    public static Texture2D publicFieldIcon { get { return icon("publicField"); } }
    public static Texture2D privateFieldIcon { get { return icon("privateField"); } }
    public static Texture2D propertyIcon { get { return icon("property"); } }

    private static Texture2D icon(string name)
    {
      Texture2D texture;
      // A texture may be missing from the cache or cached as null, either because it was not found
      // or because it was destroyed; in both cases Resources.Load is tried again, so a missing
      // icon is looked up on every call.
      if (!_iconDic.TryGetValue(name, out texture) || texture == null)
      {
        // Loads from a Resources folder; watchIcon, for example, loads "MAssist/Icons/watch".
        texture = Resources.Load<Texture2D>(ICON_PATH + name);
        _iconDic[name] = texture;
      }
      return texture;
    }

    private static GUISkin createSkin()
    {
      GUISkin skin = ScriptableObject.CreateInstance<GUISkin>();
      skin.name = "MAssistLogViewerSkin";
      // HideAndDontSave keeps the skin out of the hierarchy, unsaved and alive across scene loads,
      // so one instance serves the whole run.
      skin.hideFlags = HideFlags.HideAndDontSave;

      skin.box = style("box", TextAnchor.MiddleCenter, 4, 2);
      skin.button = style("button", TextAnchor.MiddleCenter, 4, 2);
      skin.toggle = style("toggle", TextAnchor.MiddleCenter, 4, 2);
      skin.label = style("label", TextAnchor.MiddleLeft, 2, 2);
      skin.textField = style("textfield", TextAnchor.MiddleLeft, 3, 2);
      skin.textArea = style("textarea", TextAnchor.UpperLeft, 3, 2);
      skin.textArea.wordWrap = true;
      skin.window = style("window", TextAnchor.UpperCenter, 8, 0);
      skin.scrollView = style("scrollview", TextAnchor.UpperLeft, 0, 0);

      // Line, NameLabel, LogLevel and LogItem need settings beyond what style() gives, so they are
      // made here before the array is built.
      GUIStyle line = style("Line", TextAnchor.MiddleCenter, 0, 0);
      line.fixedHeight = 1f;
      GUIStyle nameLabel = style("NameLabel", TextAnchor.MiddleLeft, 2, 2);
      nameLabel.fontStyle = FontStyle.Bold;
      GUIStyle logLevel = style("LogLevel", TextAnchor.MiddleCenter, 1, 2);
      logLevel.fontSize = 10;
      logLevel.stretchWidth = false;
      GUIStyle logItem = style("LogItem", TextAnchor.MiddleLeft, 4, 0);
      // With richText off, a message's own markup tags are shown as text instead of being read as
      // markup.
      logItem.richText = false;

      skin.customStyles = new GUIStyle[]
      {
        style("ZeroMarginBox", TextAnchor.MiddleLeft, 2, 0),
        style("ZeroMarginLabel", TextAnchor.MiddleLeft, 2, 0),
        style("NoneBox", TextAnchor.MiddleLeft, 0, 0),
        line,
        nameLabel,
        logLevel,
        logItem,
        style("RightAlignButton", TextAnchor.MiddleRight, 4, 2),
        style("RightAlignLabel", TextAnchor.MiddleRight, 2, 2),
      };
      return skin;
    }

    /// <summary>
    /// Each style gets the same padding and the same margin on all four sides, plus white text in
    /// its normal state; everything else keeps GUIStyle's defaults, so there is no background
    /// texture.
    /// </summary>
    private static GUIStyle style(string name, TextAnchor alignment, int padding, int margin)
    {
      GUIStyle s = new GUIStyle();
      s.name = name;
      s.alignment = alignment;
      s.padding = new RectOffset(padding, padding, padding, padding);
      s.margin = new RectOffset(margin, margin, margin, margin);
      s.normal.textColor = Color.white;
      return s;
    }
  }
}
