using UnityEngine;
using Xunit;

public class FrameTests : GameTest
{
	/// <summary>One object of that name: once it is renamed, none is left.</summary>
	private static void AssertSingle(string _Name)
	{
		// Find gives one match; renaming it and finding no other proves there was only one, and if
		// there is none this line fails with a null reference.
		GameObject.Find(_Name).name = "Found";
		Assert.Null(GameObject.Find(_Name));
	}

	[Fact]
	public void TimerCountsDownWithTheFrames()
	{
		MthTimer aTimer = new MthTimer();
		aTimer.StartTimer();
		Engine.Frames(200);
		aTimer.UpdateTime();
		Assert.Equal(0.6f, aTimer.m_PercentRemaining, 3);
		// 200 frames used 40%, so the remaining 60% takes 300 frames; 400 go past the end, and the
		// value must stop at exactly zero.
		Engine.Frames(400);
		aTimer.UpdateTime();
		Assert.Equal(0f, aTimer.m_PercentRemaining);
	}

	[Fact]
	public void ActionWaitEndsAfterItsLengthOrWhenSkipped()
	{
		ActionWait aWait = new ActionWait(0.1f);
		aWait.StartAction();
		Engine.Frames(5);
		Assert.True(aWait.DoAction());
		Engine.Frames(1);
		Assert.False(aWait.DoAction());

		aWait = new ActionWait(10f);
		aWait.StartAction();
		aWait.ToTheEnd();
		Assert.True(aWait.OnGUI());
		Engine.Frames(1);
		Assert.False(aWait.OnGUI());
	}

	[Fact]
	public void BootLoaderKeepsOneCopyOfItsPrefabPerKey()
	{
		Engine.RegisterPrefab("Test/Manager", go => { });
		Engine.RegisterScene("Boot", () =>
		{
			for (int i = 0; i < 2; i++)
			{
				BootLoader aLoader = new GameObject("Loader").AddComponent<BootLoader>();
				aLoader.prefab = Resources.Load("Test/Manager");
				aLoader.key = "FrameTests";
			}
		});
		Engine.LoadScene("Boot");
		// Loading Boot twice makes four loaders with the same key, yet only one clone of the
		// prefab may remain and no loader may survive.
		Engine.LoadScene("Boot");
		Assert.Null(GameObject.Find("Loader"));
		AssertSingle("Manager(Clone)");
	}

	[Fact]
	public void GOAllMgrCreatesThePersistentManagersOnce()
	{
		GOAllMgr.Create();
		GameObject aMgr = GOAllMgr.m_Inst;
		GOAllMgr.Create();
		Engine.LoadScene("Init");
		Assert.True(aMgr != null);
		Assert.Same(aMgr, GOAllMgr.m_Inst);
		AssertSingle("GOAllMgrPref(Clone)");
	}
}
