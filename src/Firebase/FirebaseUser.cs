namespace CalviDor.Firebase
{
    /// <summary>The account signed in to Firebase: its id and the token that the database calls carry.</summary>
    public class FirebaseUser
    {
        public string localId;
        public string idToken;

        public bool isActive()
        {
            return idToken != null;
        }

        public void SignOut()
        {
            localId = null;
            idToken = null;
        }
    }
}
