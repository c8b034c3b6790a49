namespace MarvelProtocol.DataModel
{
    /// <summary>
    /// The game's data model, sent by the lobby server at login.
    /// </summary>
    public class Model
    {
        /// <summary>
        /// The data model in use; null until the login answer brings it.
        /// </summary>
        public static Model Instance;
    }
}
