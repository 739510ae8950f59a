// The start: a short game in the host's part. It creates the scripts and runs frames through the engine stand-in.
// Usage: dotnet run --project example -- ITEM "MESSAGE"
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		InnerActive.create();
		InnerActive.show = true;

		for (int frame = 0; frame < 60; frame++)
			PlayerLoop.RunFrame();

		InnerActive.show = false;
	}
}
