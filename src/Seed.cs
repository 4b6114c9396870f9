public class Seed {
    //random number for determining whether this seed dropped when a unit died.
    public int MinDropProbability;
    public int MaxDropProbability;

    public MaterialInfo Material;
    public MaterialType MaterialType;

    public Seed()
    {

    }

}
