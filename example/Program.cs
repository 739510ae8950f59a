// The start: a short game in the host's part. It creates the scripts and runs frames through the engine stand-in.
// Usage: dotnet run --project example -- ITEM "MESSAGE"
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		InnerActive.create();
		InnerActive.show = true;

		InAppPurchase purchase = InAppPurchase.create(args[0]);
		purchase.Purchased += (sender, answer) =>
		{
			Console.WriteLine("Purchased: " + answer.result + ": " + answer.explanation);
			purchase.Close();
			purchase = null;
		};

		Facebook facebook = Facebook.create();
		void Answered(string answer)
		{
			Console.WriteLine("Facebook: " + answer);
			facebook.close();
			facebook = null;
		}
		facebook.onPosted += sender => Answered("onPosted");
		facebook.onFailed += sender => Answered("onFailed");
		facebook.post(args[1]);

		while (purchase != null || facebook != null)
			PlayerLoop.RunFrame();

		InnerActive.show = false;
	}
}
