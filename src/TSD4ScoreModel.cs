/// <summary>
/// Shared counters of slices and misses; slices adds primary and secondary slices.
/// </summary>
public class TSD4ScoreModel {
    public static TSD4ScoreModel instance = new TSD4ScoreModel();
    public int primarySlices;
    public int secondarySlices;
    public int missed;

    public int slices {
        get { return primarySlices + secondarySlices; }
    }
}
