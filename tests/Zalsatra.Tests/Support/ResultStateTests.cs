using Xunit;

namespace Zalsatra.Tests.Support
{
    /// <summary>
    /// Check results kept per group: merging only moves a state to the worse one, and the groups
    /// report what they hold.
    /// </summary>
    public class ResultStateTests
    {
        private static ResultState State(StateKind kind)
        {
            var state = new ResultState();
            state.SetState(kind);
            return state;
        }

        [Fact]
        public void MergingKeepsTheWorseState()
        {
            var result = new ResultState();
            Assert.True(result.IsUnset());
            result.MergeState(State(StateKind.Accepted));
            Assert.True(result.IsAccepted());
            result.MergeState(State(StateKind.Rejected));
            Assert.True(result.IsRejected());
            result.MergeState(State(StateKind.Accepted));
            Assert.True(result.IsRejected());
        }

        [Fact]
        public void GroupsReportAcceptedRejectedAndUnsetParts()
        {
            var groups = new GroupState();
            groups.GetGroupA().SetState(StateKind.Accepted);
            Assert.True(groups.HasPrimary());
            Assert.False(groups.HasSecondary());
            Assert.True(groups.HasTertiary());

            var other = new GroupState();
            other.GetGroupB().SetState(StateKind.Rejected);
            groups.CopyFrom(other);
            Assert.True(groups.HasSecondary());
            Assert.False(groups.HasTertiary());
            Assert.True(groups.GetGroupA().IsAccepted());
        }
    }
}
