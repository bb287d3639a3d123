/*
 * Checks Graph's curve helpers: quadratic Bezier points over t from 0 to 4096, a Lerp whose steps
 * shrink each frame, and an Easing that clamps to its end values, in int, long and float forms.
 */
using System.Linq;
using bririlin.unity.graph;
using Xunit;

namespace Tests
{
    public class GraphTests
    {
        [Fact]
        public void BezierEndsAndLargeValues()
        {
            int[] result = new int[2];
            // When a result array is passed, Bezier fills it and returns that same array; t 0
            // gives the start point.
            Assert.Same(result, Graph.Bezier(1, 2, 50, 50, 7, 8, 0, result));
            Assert.Equal(new[] { 1, 2 }, result);
            Assert.Equal(new[] { 7, 8 }, Graph.Bezier(1, 2, 50, 50, 7, 8, 4096));
            // t 2048 is the midpoint: 0.25·0 + 0.5·1000000 + 0.25·0 = 500000, which holds for this
            // large control value without overflow.
            Assert.Equal(new[] { 500000, 0 }, Graph.Bezier(0, 0, 1000000, 0, 0, 0, 2048));
            // At t 2048, x is 0.25·0 + 0.5·100 + 0.25·200 = 100 and y is 0 + 0.5·200 + 0 = 100.
            Assert.Equal(new[] { 100f, 100f }, Graph.BezierF(0, 0, 100, 200, 200, 0, 2048));
        }

        [Fact]
        public void LerpSlowsDownAndStopsAtTheLastFrame()
        {
            // Over 4 frames the steps are 40, 30, 20 and 10, and any later frame stays at 100.
            Assert.Equal(new[] { 0, 40, 70, 90, 100, 100 }, new[] { 0, 1, 2, 3, 4, 9 }.Select(f => Graph.Lerp(0, 100, 4, f)));
            // Going down from 100 takes the same first step: 100 - 40 = 60.
            Assert.Equal(60, Graph.Lerp(100, 0, 4, 1));
        }

        [Fact]
        public void EasingAddsABumpAndStaysInRange()
        {
            Assert.Equal(81, Graph.Easing(0, 100, 10, 5, 100));
            Assert.Equal(0, Graph.Easing(0, 100, 10, -1, 100));
            Assert.Equal(100, Graph.Easing(0, 100, 10, 10, 100));
            // Even with a larger bump value the result stays inside 0..100 at both ends.
            Assert.Equal(100, Graph.Easing(0, 100, 10, 9, 300));
            Assert.Equal(0, Graph.Easing(100, 0, 10, 9, 300));
            Assert.Equal(81L, Graph.Easing(0L, 100L, 10L, 5L, 100));
            // The float form gives the same curve without rounding: 0.818 where the int form gives
            // 81.
            Assert.Equal(0.818f, Graph.Easing(0f, 1f, 10f, 5f, 100f), 3);
        }
    }
}
