using UnityEngine;
using Xunit;

public class TextTests : Fresh
{
	[Fact]
	public void TalkBubblePopsThenTypesACharacterEachStep()
	{
		Build.Camera();
		GameObject container = new GameObject("talkcontainer");
		GrowAndShrink grow = container.AddComponent<GrowAndShrink>();
		TextMesh text = Build.Text("talktext", 0f, 0f);
		HUDtalk talk = new GameObject("boat").AddComponent<HUDtalk>();
		talk.HUDdialogwindowcontainer = container;
		talk.HUDdialogtext = text;
		StandIn.RunFrame();

		talk.HideTalkBubbleTextWindow();
		talk.ShowTalkBubbleTextWindow("For America!");
		Assert.True(container.activeSelf);
		StandIn.RunFrame();
		Assert.True(grow.moving);
		Assert.True(container.transform.localScale.x > 0.1f);
		Assert.Equal(string.Empty, text.text);

		Assert.True(StandIn.RunUntil(() => !grow.moving, 120));
		Assert.Equal(1f, container.transform.localScale.x);
		Assert.Equal(1f, container.transform.localScale.y);
		// Typing has not begun while the bubble was popping.
		Assert.True(text.text.Length <= 1);

		// One character per 0.02 s at most: at 60 frames a second that is one every two frames.
		StandIn.RunFrames(10);
		Assert.InRange(text.text.Length, 3, 6);
		Assert.StartsWith(text.text, "For America! ");
		StandIn.RunFrames(30);
		Assert.Equal("For America! ", text.text);
	}

	[Fact]
	public void StringWithBreaksWrapsAtSpacesAndNeverSplitsAWord()
	{
		Assert.Equal("hello \nworld ", Globals.stringWithBreaks("hello world", 10));
		Assert.Equal("one two ", Globals.stringWithBreaks("one two", 20));
		// A word longer than the line stands alone on its own line.
		Assert.Equal("a \nextraordinarily \nb ", Globals.stringWithBreaks("a extraordinarily b", 8));
		// A lone newline token resets the line count.
		Assert.Equal("abcd \nabcd ", Globals.stringWithBreaks("abcd \n abcd", 6));
	}
}
