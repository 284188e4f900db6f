/// <summary>
/// String keys for progress points from the splash screen through the first stage. Each value
/// matches its constant name, and the trailing notes say when each point is reached.
/// </summary>
public class TelbeRoBreakPointContent 
{
	public const string Game_Splash																                                    = "Game_Splash"; 																		// 어워드 Intro 출력;
	public const string Game_Start																	                      = "Game_Start"; 																	  // 타이틀 뷰 진입;
	public const string Game_Cartoon_Start																		              = "Game_Cartoon_Start"; 																// 만화 재생 시작;
	public const string Game_Cartoon_Skip															                        = "Game_Cartoon_Skip"; 															  // 만화 재생 스킵;
  public const string Game_Cartoon_End																		                  = "Game_Cartoon_End"; 															  // 만화 재생 끝까지 시청;
  public const string Game_Platform_Login																	                  = "Game_Platform_Login"; 														  // Platform 접속;
  public const string Game_Platform_Login_Fail															                      = "Game_Platform_Login_Fail"; 													  // Platform 접속에 실패;
  public const string Game_Load_Start																		                    = "Game_Load_Start"; 																    // 텍스트, 이미지, 사운드 파일 로드 시작;
  public const string Game_Load_Succeed															                              = "Game_Load_Succeed"; 															    // 파일 로드 성공;
  public const string Game_Enter_Lobby																		                    = "Game_Enter_Lobby"; 															    // 로빙 씬 진입;
  public const string Game_Enter_Fail																		                      = "Game_Enter_Fail"; 															      // 로빙 씬 진입 실패;
  /// <summary>
  /// The "First_Checkpoint" entries refer to stage 1-1. Close means the tutorial was left (paused).
  /// </summary>
  public const string Game_Tutorial_First_Checkpoint_Start										                = "Game_Tutorial_First_Checkpoint_Start"; 										  // 1-1 튜토리얼 시작;
  public const string Game_Tutorial_First_Checkpoint_Close										                = "Game_Tutorial_First_Checkpoint_Close"; 										  // 1-1 튜토리얼 나감(일시정지);
  public const string Game_Enter_First_Checkpoint												                      = "Game_Enter_First_Checkpoint"; 												    // 1-1 인게임 시작;
  public const string Game_Finish_First_Checkpoint												                      = "Game_Finish_First_Checkpoint"; 												  // 1-1 인게임 클리어;
}
