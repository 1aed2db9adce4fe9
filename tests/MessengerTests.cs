/*
 * Exercises the Messenger's shared listener table in its plain, one-argument and two-argument
 * forms: each test adds listeners under an event name, broadcasts, and checks what the listeners
 * recorded. The tests cover delegate-type matching, duplicate entries and removal by delegate
 * equality, return values handed to a callback in order, and when a broadcast with no listener
 * throws.
 */
using System;
using System.Collections.Generic;
using Xunit;

// The Messenger's listener table and the game's objects are static: run the tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test uses event names of its own, as the table is shared by all of them.
public class MessengerTests {
  /// <summary>
  /// xUnit builds a new instance for each test, so this counter starts at zero in every test that
  /// uses it.
  /// </summary>
  private int count;

  /// <summary>
  /// Passed as a method group, so each delegate made from it on this instance compares equal to the
  /// others.
  /// </summary>
  private void Count() { count++; }

  [Fact]
  public void ListenersGetTheBroadcastsOfTheirOwnDelegateType() {
    var calls = new List<string>();
    Messenger.AddListener("SHARED_KEY", () => calls.Add("none"));
    Messenger<int>.AddListener("SHARED_KEY", n => calls.Add("one " + n));
    Messenger<int, string>.AddListener("SHARED_KEY", (n, s) => calls.Add("two " + n + s));

    Messenger.Broadcast("SHARED_KEY");
    Messenger<int>.Broadcast("SHARED_KEY", 7);
    Messenger<int, string>.Broadcast("SHARED_KEY", 7, "x");

    Assert.Equal(new[] { "none", "one 7", "two 7x" }, calls);
  }

  [Fact]
  public void TheSamePairAddedTwiceIsCalledTwiceAndRemoveTakesOutOneEqualEntry() {
    Messenger.AddListener("TWICE", Count);
    Messenger.AddListener("TWICE", Count);
    Messenger.Broadcast("TWICE");
    Assert.Equal(2, count);

    // A new delegate of the same method and target is equal to the ones added.
    Messenger.RemoveListener("TWICE", new Action(Count));
    Messenger.Broadcast("TWICE");
    // Only one of the two entries was removed, so this broadcast adds one call: 2 + 1 = 3.
    Assert.Equal(3, count);
  }

  [Fact]
  public void ReturnValuesReachReturnCallOneByOneInOrder() {
    var seen = new List<string>();
    Messenger.AddListener("RESULTS", () => { seen.Add("first runs"); return 1; });
    Messenger.AddListener("RESULTS", () => { seen.Add("second runs"); return 2; });
    Messenger<string>.AddListener("RESULTS_OF_ONE", s => s.Length);
    Messenger<string, int>.AddListener("RESULTS_OF_TWO", (s, n) => s.Length + n);

    // The callback runs right after each listener returns, before the next listener runs.
    Messenger.Broadcast<int>("RESULTS", r => seen.Add("got " + r));
    Messenger<string>.Broadcast<int>("RESULTS_OF_ONE", "abc", r => seen.Add("got " + r));
    Messenger<string, int>.Broadcast<int>("RESULTS_OF_TWO", "abc", 2, r => seen.Add("got " + r));

    // "got 3" is the length of "abc", and "got 5" is that length plus 2.
    Assert.Equal(new[] { "first runs", "got 1", "second runs", "got 2", "got 3", "got 5" }, seen);
  }

  [Fact]
  public void ABroadcastWithNoListenerFailsOnlyWhenOneIsRequired() {
    Assert.Throws<InvalidOperationException>(() => Messenger.Broadcast("NOBODY", MessengerMode.REQUIRE_LISTENER));
    Messenger.Broadcast("NOBODY", MessengerMode.DONT_REQUIRE_LISTENER);
    Messenger<int>.Broadcast("NOBODY", 1, MessengerMode.DONT_REQUIRE_LISTENER);
  }

  [Fact]
  public void ThePlainBroadcastRequiresAListenerAndAKeyEmptiedByRemoveHasNone() {
    Assert.Throws<InvalidOperationException>(() => Messenger.Broadcast("NOBODY_BY_DEFAULT"));
    Assert.Throws<InvalidOperationException>(() => Messenger<int, int>.Broadcast("NOBODY_BY_DEFAULT", 1, 2));

    Messenger.AddListener("EMPTIED", Count);
    Messenger.RemoveListener("EMPTIED", Count);
    // Removing the only listener leaves the name with none, so the default mode throws.
    Assert.Throws<InvalidOperationException>(() => Messenger.Broadcast("EMPTIED"));
  }

  [Fact]
  public void AnActionBroadcastLeavesFuncListenersAlone() {
    Messenger.AddListener("FUNC_ONLY", () => { count++; return 0; });
    Messenger<int>.AddListener("FUNC_ONLY", n => { count++; return n; });

    Messenger.Broadcast("FUNC_ONLY");
    Messenger<int>.Broadcast("FUNC_ONLY", 1);

    // Neither value-returning listener ran for the plain broadcasts.
    Assert.Equal(0, count);
  }
}
