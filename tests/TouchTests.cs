/*
 * Feeds touch motions to a SurfaceManagerBase holding one RecordingSurface and checks the
 * component id and event type that surface records at each step. Surfaces registers the given
 * components between BeginTouchRegist and EndTouchRegist. Motion builds a one-pointer event at a
 * point.
 */
using System.Collections.Generic;
using bririlin.unity.surface;
using bririlin.unity.ui;
using Xunit;

namespace Tests
{
	public class TouchTests
	{
		private class RecordingSurface : SurfaceBase
		{
			public readonly List<string> events_ = new List<string>();

			protected override void OnTouchEvent(TouchEvent evt)
			{
				events_.Add(evt.component.id + ":" + evt.type);
			}
		}

		private static MotionEvent Motion(int action, float x, float y)
		{
			// One pointer, id 0, at the given x and y.
			return new MotionEvent(action, new[] { 0 }, new[] { x, y }, null);
		}

		private static (SurfaceManagerBase, RecordingSurface) Surfaces(params TouchComponent[] components)
		{
			SurfaceManagerBase manager = new SurfaceManagerBase();
			RecordingSurface surface = new RecordingSurface();
			manager.AddSurface(surface);
			manager.BeginTouchRegist(null);
			foreach (TouchComponent c in components)
			{
				// Only the fields of each given TouchComponent are passed to AddTouchComponent.
				surface.AddTouchComponent(c.id, c.x_, c.y_, c.width_, c.height_, c.value, c.option_);
			}
			manager.EndTouchRegist(null);
			return (manager, surface);
		}

		[Fact]
		public void ATouchLetGoOnItsComponentClicksIt()
		{
			var (manager, surface) = Surfaces(new TouchComponent(1, 10, 10, 20, 20, 7, null));
			manager.OnTouch(Motion(MotionEvent.ACTION_DOWN, 15, 15));
			Assert.True(surface.CheckFirstTouch(1));
			manager.OnTouch(Motion(MotionEvent.ACTION_UP, 15, 15));
			// Letting go ends the first touch. A release on the component records type 5 after 6,
			// which the release elsewhere in the next test does not.
			Assert.False(surface.CheckFirstTouch(1));
			Assert.Equal(new[] { "1:0", "1:6", "1:5" }, surface.events_);
		}

		[Fact]
		public void ATouchLetGoElsewhereOnlyReleases()
		{
			var (manager, surface) = Surfaces(new TouchComponent(1, 10, 10, 20, 20, 7, null));
			manager.OnTouch(Motion(MotionEvent.ACTION_DOWN, 15, 15));
			// Moving off the component ends the first touch there and records type 13.
			manager.OnTouch(Motion(MotionEvent.ACTION_MOVE, 50, 15));
			Assert.False(surface.CheckFirstTouch(1));
			manager.OnTouch(Motion(MotionEvent.ACTION_UP, 50, 15));
			Assert.Equal(new[] { "1:0", "1:13", "1:6" }, surface.events_);
		}

		[Fact]
		public void ATouchSlidesBetweenSlidingComponents()
		{
			var (manager, surface) = Surfaces(
				new TouchComponent(1, 0, 0, 10, 10, 0, TouchOption.Create(1)),
				new TouchComponent(2, 10, 0, 10, 10, 0, TouchOption.Create(1)));
			manager.OnTouch(Motion(MotionEvent.ACTION_DOWN, 5, 5));
			// With TouchOption.Create(1) on both components, moving right from the first into the
			// second records 10 on the first and 0 on the second, which now has the first touch.
			manager.OnTouch(Motion(MotionEvent.ACTION_MOVE, 15, 5));
			Assert.True(surface.CheckFirstTouch(2));
			Assert.Equal(new[] { "1:0", "1:10", "2:0" }, surface.events_);
		}

		[Fact]
		public void MarginAndScaleRatioPlaceTheTouchArea()
		{
			var (manager, surface) = Surfaces(new TouchComponent(1, 10, 10, 5, 5, 0, TouchOption.Create().Margin(4, 0, 0, 0)));
			surface.SetScaleRatio(200);
			// The y of 22 lies outside the box's 10 to 15 in raw coordinates, so the hit comes
			// only from the ratio of 200 and the margin of 4.
			manager.OnTouch(Motion(MotionEvent.ACTION_DOWN, 14, 22));
			Assert.Equal(new[] { "1:0" }, surface.events_);
		}
	}
}
