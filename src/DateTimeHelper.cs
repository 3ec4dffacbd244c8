/// <summary>
/// Time formatting for the HUD.
/// </summary>
public class DateTimeHelper
{
	/// <summary>
	/// Seconds as mm:ss, e.g. 75 gives "01:15".
	/// </summary>
	public static string getFormattedTimeFromSecond( int _seconds )
	{
		return string.Format( "{0:00}:{1:00}", _seconds / 60, _seconds % 60 );
	}
}
