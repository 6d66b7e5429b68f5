/*
 * Fills the ranking list under Grid from RankingModel entries. The first ten rows are fixed
 * children of Grid; entries past ten get rows cloned from ItemPrefab and tracked in listGo, so
 * that Clear can remove them. Each row's labels are rebound into the Name, Ranking and Score
 * arrays. The player's own entry is drawn in red and unused fixed rows show dashes.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

public class RankingModel
{
    public string rownum { get; set; }
    public string id { get; set; }
    public string Name { get; set; }
    public string PubDate { get; set; }
    public string Score { get; set; }
    /// <summary>
    /// Show compares self with "1" to pick the player's own row.
    /// </summary>
    public string self { get; set; }
}
public class JsonModel
{
    public string ErrorCode { get; set; }
    public RankingModel[] GameRanks { get; set; }
}

public class GetDataFormServer : MonoBehaviour {
    public GameObject ItemPrefab;
    public Transform Grid; // 主场景的排行榜
    public UILabel[] Name;
    public UILabel[] Score;
    public UILabel[] Ranking;

    public Color colorTop;
    public Color colorBootm;

    private List<GameObject> listGo = new List<GameObject>();



	// Use this for initialization


    void Awake()
    {

    }
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void GetDate()
    {
       
    }
    public void Show(List<RankingModel> listModel)
    {
        try
        {
            // The rows added by an earlier call go first, so each call starts from the ten.
            Clear();
            int ListCount = listModel.Count;

            // With more than ten entries the label arrays are replaced by ones sized to the list
            // so every cloned row has a slot; with ten or fewer the Inspector arrays are used and
            // must hold a label per grid row.
            if (listModel.Count > 10)
            {
                Name = new UILabel[ListCount];
                Ranking = new UILabel[ListCount];
                Score = new UILabel[ListCount];
                for (int i= 10; i < ListCount; i++)
                {
                    GameObject tempObject = Instantiate(ItemPrefab) as GameObject;
                    // Clone names continue the numbering: the twelfth entry, i = 11, becomes
                    // Item12.
                    tempObject.name ="Item"+ (i+1);
                    tempObject.transform.parent = Grid;
                    tempObject.transform.localPosition = Grid.GetChild(10).localPosition;
                    listGo.Add(tempObject);
                   }
            }

            // In each row, child 0 is the rank label, child 1 the name and child 2 the score.
            for (int i = 0; i < Grid.childCount; i++)
            {
                Name[i] = Grid.GetChild(i).GetChild(1).GetComponent<UILabel>();
                Ranking[i] = Grid.GetChild(i).GetChild(0).GetComponent<UILabel>();
                Score[i] = Grid.GetChild(i).GetChild(2).GetComponent<UILabel>();
            }

            for (int i = 0; i < listModel.Count; i++)
            {
                Name[i].text = listModel[i].Name;
                Score[i].text = listModel[i].Score;
                Ranking[i].text = listModel[i].rownum;

                if (listModel[i].self == "1")
                {

                    Name[i].gradientBottom = Color.red;
                    Name[i].gradientTop = Color.red;
                    Score[i].gradientBottom = Color.red;
                    Score[i].gradientTop = Color.red;
                    Ranking[i].gradientBottom = Color.red;
                    Ranking[i].gradientTop = Color.red;

                }
                else
                {
                    Name[i].gradientBottom = colorBootm;
                    Name[i].gradientTop = colorTop;
                    Score[i].gradientBottom = colorBootm;
                    Score[i].gradientTop = colorTop;
                    Ranking[i].gradientBottom = colorBootm;
                    Ranking[i].gradientTop = colorTop;
                }



            }

            // Pads the fixed rows: with 7 entries, indices 7 to 9 show dashes; with ten or more
            // the loop does nothing.
            for (int i = listModel.Count; i < 10; i++)
            {
                Name[i].text = "--";
                Score[i].text = "--";
                Ranking[i].text = "--";
            }
        }catch(Exception ec){

            // A failure, such as a row lacking a label child, is logged and ends the fill early,
            // leaving later rows as they were.
            Debug.Log(ec.Message);
        }finally{
            // Runs whether or not filling failed, so the grid is laid out again and moved back to
            // x 0 with its y kept.
            Grid.GetComponent<UIGrid>().Reposition();

            Grid.localPosition = new Vector3(0, Grid.localPosition.y,0);
        }
    }

    public void ShowAll()
    {
        // Starts at index 10 so only rows beyond the ten fixed ones are rescaled.
        for (int i = 10; i < Grid.childCount; i++)
        {
            Grid.GetChild(i).localScale = Vector3.one;

        }
    }
    public void Clear()
    {

        for (int i = 0; i < listGo.Count; i++)
        {
            // Destroy takes effect at the end of the frame, so the row leaves the grid now and a
            // Show in the same frame does not count it.
            listGo[i].transform.parent = null;
            UnityEngine.Object.Destroy(listGo[i],0);
        }
        listGo.Clear();
        Grid.GetComponent<UIGrid>().Reposition();


    }
}
