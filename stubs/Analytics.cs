// Stand-in for the analytics service (Flurry): prints the event and its text.
using System;

public static class Analytics
{
	public static void LogEvent(string Event, string Text) {Console.WriteLine("Analytics: " + Event + " " + Text);}
}
