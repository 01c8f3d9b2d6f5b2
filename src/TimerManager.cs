/// <summary>
/// The city's date.
/// </summary>
public class TimerManager {
	
	public static int day;
	public static int month;
	public static int year;
}
