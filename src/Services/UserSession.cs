namespace WpfBrabevel.Services
{
    /// <summary>
    /// The signed-in seller, set by the login window before MainWindow is built and emptied on
    /// logout.
    /// </summary>
    public static class UserSession
    {
        public static int UserId { get; private set; }
        public static string? Prenom { get; private set; }
        public static string? Nom { get; private set; }
        public static string? Email { get; private set; }
        public static string? Uuid { get; private set; }

        public static void SetUser(int id, string? prenom, string? nom, string? email, string? uuid)
        {
            UserId = id;
            Prenom = prenom;
            Nom = nom;
            Email = email;
            Uuid = uuid;
        }

        public static void Clear()
        {
            SetUser(0, null, null, null, null);
        }
    }
}
