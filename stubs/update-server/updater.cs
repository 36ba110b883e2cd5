// Stand-in for the maker's updater program, m_update<Rj_id>.exe, which can't be had here: it
// writes the arguments it got to updater-args.txt in the working folder and ends.
class Updater
{
    static void Main(string[] args)
    {
        System.IO.File.WriteAllText("updater-args.txt", string.Join(" ", args));
    }
}
