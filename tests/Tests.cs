using System;
using System.IO;
using com.inneractive;
using UnityEngine;
using Xunit;

// One class: the stand-ins hold static state, so the tests run one after another.
public class Tests
{
	public Tests()
	{
		Application.platform = RuntimePlatform.Android;
	}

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

	[Fact]
	public void BannerIsCreatedOnceThenShownAndHidden()
	{
		InnerActive.create();
		InnerActiveFacade facade = InnerActiveFacade.current;
		InnerActive.create();
		Assert.Same(facade, InnerActiveFacade.current);
		InnerActive.show = true;
		Assert.Equal(0, facade.visibility);
		InnerActive.show = false;
		Assert.Equal(4, facade.visibility);
	}

	[Fact]
	public void EditorBranchesLogAndReachNoJavaClass()
	{
		Application.platform = RuntimePlatform.OSXEditor;
		string output = Output(() =>
		{
			InnerActive.create();
			InnerActive.show = true;
		});
		Assert.Equal("InnerActive.create()\nInnerActive.show :True\n", output);
	}
}
