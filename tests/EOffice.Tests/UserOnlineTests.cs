/*
 * Unit tests of the cUserOnline list, starting from a local user "me" and a known "peer" at
 * distinct loopback addresses. They pin down that the local user stays at index 0 and that known
 * users are neither new nor added twice. They also check that a user with zero activity is made
 * passive on one DeleteUser call and removed on the next, with evnNotifyDelete carrying the name,
 * and that a permanent delete needs both the name and the endpoint to match.
 */
using System.Net;
using EOffice.Business;
using Xunit;

namespace EOffice.Tests
{
    public class UserOnlineTests
    {
        private readonly IPEndPoint me = new IPEndPoint(IPAddress.Loopback, 5000);
        private readonly IPEndPoint peer = new IPEndPoint(IPAddress.Parse("127.0.0.2"), 5000);
        private readonly IPEndPoint other = new IPEndPoint(IPAddress.Parse("127.0.0.3"), 5000);
        private readonly cUserOnline users;

        public UserOnlineTests()
        {
            // The local user is passed to the constructor and also added. The count of 2 asserted
            // later shows this leaves one "me" entry.
            users = new cUserOnline(me, "me");
            users.AddNewUser(me, "me", "100");
            users.AddNewUser(peer, "peer", "100");
        }

        [Fact]
        public void LocalUserStandsFirstAndKnownUsersAreNotNew()
        {
            Assert.Equal("me", users.GetOnlineUser()[0].getUserName());
            // The asserts show that the name "me" is known at any address, while a known name such
            // as "peer" counts as new at an unknown address.
            Assert.False(users.CheckNew(other, "me"));
            Assert.False(users.CheckNew(peer, "peer"));
            Assert.True(users.CheckNew(other, "peer"));
            users.AddNewUser(peer, "peer", "100");
            Assert.Equal(2, users.GetCount());
        }

        [Fact]
        public void SilentUserIsMadePassiveThenDeleted()
        {
            string deleted = null;
            users.evnNotifyDelete += (s, e) => deleted = ((NotifyDeleteEventArgs)e).Message;
            // Both users are silenced, yet the first DeleteUser only makes peer passive and raises
            // no event. The second removes peer and keeps the local user despite its zero
            // activity.
            users.GetOnlineUser()[0].setActivity(0);
            users.GetOnlineUser()[1].setActivity(0);
            users.DeleteUser();
            Assert.Equal(2, users.GetCount());
            Assert.Equal(0, users.GetPassive(1));
            Assert.Null(deleted);
            users.DeleteUser();
            Assert.Equal(1, users.GetCount());
            Assert.Equal("me", users.GetOnlineUser()[0].getUserName());
            Assert.Equal("peer", deleted);
        }

        [Fact]
        public void DeleteUserPermanentlyRemovesOnlyTheMatch()
        {
            users.AddNewUser(other, "other", "100");
            // The name matches but the endpoint does not, so nothing is removed and the count
            // stays at 3.
            users.DeleteUserPermanently("peer", other);
            Assert.Equal(3, users.GetCount());
            users.DeleteUserPermanently("peer", peer);
            Assert.Equal(2, users.GetCount());
            Assert.Equal("other", users.GetOnlineUser()[1].getUserName());
        }
    }
}
