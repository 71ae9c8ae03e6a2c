namespace LantaviaUnityShare
{
    /// <summary>
    /// Product library a customer designs with, as PersonHomePanel.SetCivleOrOffice takes it:
    /// OFFICE selects range type 0 (office), CIVILIAN range type 1 (home).
    /// </summary>
    public static class CreateLibraryForCivilOrOfficeType
    {
        public const int CIVILIAN = 0;
        public const int OFFICE = 1;
    }
}
