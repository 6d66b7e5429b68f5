using System.Collections.Generic;

/// <summary>
/// The ranking last read, as WWWHelper fills it.
/// </summary>
public class ReadText {
    public static List<RankingModel> listRm = new List<RankingModel>();
}
