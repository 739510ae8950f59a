/*
 * Runs the scripts against the device and engine imitations and checks what reaches them: the
 * banner's visibility codes, the billing answers reported within 55 frames, the Facebook post's
 * settings and events, and the editor branches, which only log. Each test drives frames through
 * PlayerLoop.RunFrame and reads or sets the imitations' static fields. xUnit builds a new instance
 * of this class for each test, so the constructor puts the platform and the billing answer back
 * before every test, and no test inherits another's changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using com.inneractive;
using com.sm.plugins;
using UnityEngine;
using Xunit;
using Billing = com.inapppurchase.InAppPurchase;

// One class: the stand-ins hold static state, so the tests run one after another.
public class Tests
{
	public Tests()
	{
		Application.platform = RuntimePlatform.Android;
		// 3 restores the billing default, unavailable, after tests that set 0 or 7.
		Billing.answer = 3;
	}

	// The answers to a purchase over 55 fixed steps (1.1 s), then closes it.
	static string Answers(InAppPurchase purchase)
	{
		string answers = null;
		// Answers are appended, so two events would show as both texts run together, and the
		// result stays null if none fires, which the no-answer test relies on.
		purchase.Purchased += (sender, answer) => answers += answer.result + ": " + answer.explanation;
		// 55 frames of 0.02 s each give 1.1 s.
		for (int frame = 0; frame < 55; frame++)
			PlayerLoop.RunFrame();
		purchase.Close();
		return answers;
	}

	/// <summary>
	/// Captures everything the action prints; the finally restores the real writer even when the
	/// action throws, so later tests still print to the console.
	/// </summary>
	static string Output(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	// Which of onPosted and onFailed a frame fires, then closes the Facebook object.
	static string Answer(Facebook facebook)
	{
		string answer = null;
		facebook.onPosted += sender => answer += "onPosted";
		facebook.onFailed += sender => answer += "onFailed";
		PlayerLoop.RunFrame();
		facebook.close();
		return answer;
	}

	[Fact]
	public void BannerIsCreatedOnceThenShownAndHidden()
	{
		InnerActive.create();
		InnerActiveFacade facade = InnerActiveFacade.current;
		// A second create must not construct another facade, whose constructor would replace
		// current.
		InnerActive.create();
		Assert.Same(facade, InnerActiveFacade.current);
		InnerActive.show = true;
		// 0 and 4 are Android's View.VISIBLE and View.INVISIBLE, stored unchanged by the facade.
		Assert.Equal(0, facade.visibility);
		InnerActive.show = false;
		Assert.Equal(4, facade.visibility);
	}

	[Fact]
	public void UnpaidPurchaseFailsAfterASecondAndCloses()
	{
		string answers = null;
		string output = Output(() => answers = Answers(InAppPurchase.create("gold-pack")));
		Assert.Equal("Failed: Sorry, billing is unavailable. Please, try later.", answers);
		Assert.EndsWith("Billing: closed\n", output);
	}

	[Fact]
	public void PurchaseAnswerOkSucceedsAndNoAnswerGivesNoEvent()
	{
		Billing.answer = 0;
		Assert.Equal("Success: Thank you for purchasing, the upgrade has completed successfully", Answers(InAppPurchase.create("gold-pack")));
		// 7 is the billing's "no answer yet" status, so no Purchased event may fire within the
		// frames.
		Billing.answer = 7;
		Assert.Null(Answers(InAppPurchase.create("gold-pack")));
	}

	[Fact]
	public void PurchaseSendsTheRestoreFlagGiven()
	{
		Assert.Contains("gold-pack, restore False", Output(() => InAppPurchase.create("gold-pack", false).Close()));
		// Without the second argument the restore flag sent is True.
		Assert.Contains("gold-pack, restore True", Output(() => InAppPurchase.create("gold-pack").Close()));
	}

	[Fact]
	public void PostSendsTheSettingsAndFiresOnPosted()
	{
		Facebook facebook = Facebook.create();
		facebook.post("Caught a grouper");
		FacebookSettings posted = FacebookFacade.posted;
		// The script's title is sent as the settings' name; the message is the text given to post.
		Assert.Equal(new[] { facebook.appID, facebook.imgUrl, facebook.caption, facebook.description, facebook.title, facebook.link, "Caught a grouper" },
			new[] { posted.appID, posted.imgUrl, posted.caption, posted.description, posted.name, posted.link, posted.message });
		// the global ref to the settings is deleted after the post; only the local one stays in the bridge's table
		List<object> refs = (List<object>)typeof(JNI).GetField("refs", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Assert.Single(refs, held => held == posted);
		Assert.Equal("onPosted", Answer(facebook));
	}

	[Fact]
	public void FailedPostFiresOnFailed()
	{
		Facebook facebook = Facebook.create();
		facebook.post("Caught a grouper");
		// Post left state at 1; setting 2 before the frame makes the frame run in Answer see a
		// failure.
		FacebookFacade.state = 2;
		Assert.Equal("onFailed", Answer(facebook));
	}

	[Fact]
	public void EditorBranchesLogAndReachNoJavaClass()
	{
		// The constructor switches back to Android for the next test.
		Application.platform = RuntimePlatform.OSXEditor;
		string answer = null;
		string output = Output(() =>
		{
			InnerActive.create();
			InnerActive.show = true;
			Facebook facebook = Facebook.create();
			facebook.post("Caught a grouper");
			answer = Answer(facebook);
		});
		// Only the scripts' log lines appear, with no banner, billing or post output from the Java
		// side; the Facebook object still reports onPosted.
		Assert.Equal("InnerActive.create()\nInnerActive.show :True\nFacebook.post(Caught a grouper)\n", output);
		Assert.Equal("onPosted", answer);
	}
}
