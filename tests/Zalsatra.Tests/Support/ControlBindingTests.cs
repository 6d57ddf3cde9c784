using App.Views;
using Xunit;

namespace Zalsatra.Tests.Support
{
    /// <summary>
    /// A control binding (control group and the control's scope in it): equality, order, hash and
    /// the neutral rule that keeps a binding out of command enabling.
    /// </summary>
    public class ControlBindingTests
    {
        private static ControlBinding Bind(int group, BindingScope scope)
        {
            return new ControlBinding(new ControlGroup(group), scope);
        }

        [Fact]
        public void BindingsCompareByGroupThenScope()
        {
            var a = Bind(1, BindingScope.Edit2);
            var b = Bind(2, BindingScope.Any);
            var c = Bind(2, BindingScope.Edit1);
            Assert.True(a < b);
            Assert.True(b < c);
            Assert.True(c > a);
            Assert.True(c == Bind(2, BindingScope.Edit1));
            Assert.True(c != b);
            Assert.Equal(20000 + (int)BindingScope.Edit1, c.GetHashCode());
        }

        [Fact]
        public void NullsCompareOnlyEqualToNull()
        {
            ControlBinding none = null;
            var b = Bind(2, BindingScope.Any);
            Assert.True(none == null);
            Assert.False(none == b);
            Assert.False(none < b);
            Assert.False(b > none);
            Assert.True(none <= null);
            Assert.Equal(-1, b.CompareTo(null));
        }

        [Fact]
        public void NoGroupOrTheNeutralScopeMakesABindingInvalid()
        {
            Assert.False(ControlBinding.IsValid(null));
            Assert.False(ControlBinding.IsValid(ControlBinding.Unset));
            Assert.False(ControlBinding.IsValid(Bind(-5, BindingScope.Edit1)));
            Assert.False(ControlBinding.IsValid(Bind(3, BindingScope.Neutral)));
            Assert.True(ControlBinding.IsValid(Bind(0, BindingScope.Edit1)));
        }
    }
}
