namespace AssemblyCSharp
{
	/// <summary>
	/// Build indexes of the scenes the menu and the splash open.
	/// </summary>
	public class ESceneIndex
	{
		public const int SCENE_TUTORIAL = 7;
		public const int SCENE_MENU = 8;
		public const int SCENE_RAY = 9;
		public const int SCENE_TOY = 10;
		public const int SCENE_PIGGY_BANK = 11;
		public const int SCENE_RIBBON_WALL = 12;
		public const int SCENE_COMPUTER = 13;
	}
}
