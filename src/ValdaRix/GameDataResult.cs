namespace ValdaRix
{
    /// <summary>
    /// Game Data custom result
    /// </summary>
    /// <typeparam name="T">Type of the Game Data file should be</typeparam>
    public class GameDataResult<T>
    {
        public string _id;
        public string name;
        public T jsonFile;
    }
}
