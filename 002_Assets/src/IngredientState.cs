/// <summary>
/// Kind of an image in the stage level tool's image box: NewStageLevelTool.InitImageBox fills the
/// box with one kind, and a click on an Ingredient adds that kind of data to the current stage.
/// </summary>
public enum IngredientState
{
	/// <summary>
	/// The values follow declaration order, from Gate = 0 to Effect = 12.
	/// </summary>
	Gate,
	Bonus,
	Level,
	LevelNum,
	Road,
	Intro,
	Deco,
	BG,
	Ani,
	Sprite,
	Balloon,
	Map,
	Effect,
}
