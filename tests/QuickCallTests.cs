/*
 * Checks the static QuickCall<T> event hub. A listener runs once per registration, so one added
 * twice runs twice, and each removal takes off only one registration. Changes a listener makes
 * during Invoke take effect from the next call.
 */
using System;
using Xunit;

public class QuickCallTests : TestWorld
{
    public class Ping { public int n; }

    [Fact]
    public void Listeners_are_called_counted_and_removed()
    {
        int a = 0, b = 0;
        Action<Ping> first = p => a += p.n, second = p => b += p.n;
        QuickCall<Ping>.RegisterListener(first);
        QuickCall<Ping>.RegisterListener(second);
        QuickCall<Ping>.RegisterListener(first);
        // first is counted twice, giving 3 in all, and one Invoke adds 2 to a.
        Assert.Equal(3, QuickCall<Ping>.GetTotalAmountOfListners());
        QuickCall<Ping>.Invoke(new Ping { n = 1 });
        Assert.Equal((2, 1), (a, b));

        // Only one of first's two registrations goes, so a rises by 1 and b by 10.
        QuickCall<Ping>.RemoveListner(first);
        QuickCall<Ping>.Invoke(new Ping { n = 10 });
        Assert.Equal((1, 2, 11), (QuickCall<Ping>.GetTotalAmountOfListners(), a, b));

        QuickCall<Ping>.RemoveAllListners();
        QuickCall<Ping>.Invoke(new Ping { n = 100 });
        Assert.Equal((0, 2, 11), (QuickCall<Ping>.GetTotalAmountOfListners(), a, b));
    }

    [Fact]
    public void A_listener_that_changes_the_list_while_called_does_not_break_the_call()
    {
        int calls = 0;
        Action<Ping> late = p => calls += 100, once = null;
        // once removes itself and registers late during the first call, and late must not run in
        // that same call.
        once = p => { calls++; QuickCall<Ping>.RemoveListner(once); QuickCall<Ping>.RegisterListener(late); };
        QuickCall<Ping>.RegisterListener(once);
        QuickCall<Ping>.RegisterListener(p => calls += 10);
        QuickCall<Ping>.Invoke(new Ping());
        // The first call gives once's 1 plus the lambda's 10, which is 11. The second gives the
        // lambda's 10 plus late's 100, which makes 121.
        Assert.Equal(11, calls);
        QuickCall<Ping>.Invoke(new Ping());
        Assert.Equal(121, calls);
    }
}
