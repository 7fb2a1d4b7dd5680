/*
 * Drives account sign-up, login and sign-out through the menu, checking both the screen lines and
 * the plugin's static session. The constructor opens the account menu first, so every test begins
 * on that screen with nobody signed in.
 */
using System.Linq;
using CalviDor;
using Xunit;

namespace Tests
{
    public class AccountTests : Player
    {
        public AccountTests()
        {
            Press("BELRORIA");
        }

        [Fact]
        public void SignUpSignsInWithADefaultProfileAndShowsARefusal()
        {
            SignUp("runner@belroria.fit", "abc");
            // A three-character password is refused: the refusal takes the line where the
            // signed-in account would show, and no user becomes active.
            Assert.Equal(new[] { "== BELRORIA ==", "WEAK_PASSWORD" }, Lines().Take(2));
            Assert.False(Plugin.loggedInUser.isActive());
            SignUp("runner@belroria.fit", "secret1");
            // Once signed in, both login choices are marked off, profile and sign-out become
            // available, and the second line names the account.
            Assert.Equal(new[] { "== BELRORIA ==", "Signed in as runner@belroria.fit", "1. View BELRORIA Profile", "2. Login to BELRORIA Account (off)",
                "3. Create BELRORIA New Account (off)", "4. Anonymous Login (Coming soon) (off)", "5. Sign Out", "6. Back" }, Lines());
            Assert.True(Plugin.userData.UserDataCheck());
        }

        [Fact]
        public void LogInAsksAgainAfterAWrongPassword()
        {
            SignUp("runner@belroria.fit", "secret1");
            Press("Sign Out");
            LogIn("runner@belroria.fit", "wrong password");
            Assert.Equal("INVALID_PASSWORD", Lines()[1]);
            // A failed login shows the keyboard again under a failure title, so the next two typed
            // lines retry email and password without pressing Login again.
            Assert.Contains("[keyboard] <size=6><size=85%>LOGIN FAILED!!", game.Screen());
            Type("runner@belroria.fit");
            Type("secret1");
            Assert.Equal("Signed in as runner@belroria.fit", Lines()[1]);
            Assert.True(Plugin.loggedInUser.isActive());
        }

        [Fact]
        public void SignOutEndsTheSession()
        {
            SignUp("runner@belroria.fit", "secret1");
            Press("Sign Out");
            Assert.False(Plugin.loggedInUser.isActive());
            Assert.Equal(new[] { "1. View BELRORIA Profile (off)", "2. Login to BELRORIA Account", "3. Create BELRORIA New Account",
                "4. Anonymous Login (Coming soon) (off)", "5. Sign Out (off)" }, Lines().Skip(2).Take(5));
        }
    }
}
