/// <summary>
/// Plain data row for one table entry; Key returns ID as its lookup key.
/// </summary>
public class Model
{
    public int ID;
    public string Name;
    public string ModelName;
    public string Sound;
    public string Commentary;
    public string Subcontract;
    public string Classification;

    public int Key()
    {
        return ID;
    }
}
