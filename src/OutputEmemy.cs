/*
 * Editor context-menu actions that write the Enemy stats of each listed prefab to a text file in
 * the project's Output folder under Assets, and read them back. OutputData writes a header line
 * and then one space-separated row per prefab, in list order. OutputDataOnlyShow writes the same
 * values padded with tabs for reading by eye, to its own file (name + "Show"). ResetData parses the
 * space-separated rows back, matching file row i+1 to prefabs[i].
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class OutputEmemy : MonoBehaviour {

    public string outputFileName;

    /// <summary>
    /// Row i+1 of the file belongs to prefabs[i], so the list order must match the file. Every
    /// entry needs an Enemy component, or the loops throw.
    /// </summary>
    public List<GameObject> prefabs = new List<GameObject>();

	[ContextMenu("OutputData")]
	void OutputData()
	{
		Debug.Log("Output....");

		string path = Application.dataPath + "/Output/" + outputFileName + ".txt";

		StreamWriter sw = null;

		// Creates an empty file when none exists and closes the writer at once, so no handle is
		// left open when WriteAllLines overwrites it. The Output folder itself must already exist.
		if (!File.Exists (path))
			sw = File.CreateText (path);

		if (sw != null)
			sw.Close();

		string[] s = new string[prefabs.Count + 1];

        s[0] = "HP Defense Attack MoveSpeed AttackDistance AttackInterval PeopleAdditionalProbability Name";
        for (int i = 0; i < prefabs.Count; i++)
        {
            Enemy.Data _data = prefabs[i].GetComponent<Enemy>().enemyData;

            // Seven numeric columns come first, then Name after a double space. ResetData reads
            // only indexes 0 to 6, so the name is never parsed back.
            s[i + 1] = _data.HP + " " +
                _data.Defense + " " + _data.Attack + " " +
                _data.MoveSpeed + " " + _data.AttackDistance + " " + _data.AttackInterval + " "
                + _data.PeopleAdditionalProbability+ "  " +
                _data.Name;
        }

        File.WriteAllLines(path, s);

		Debug.Log("Output Finish!");
	}

    [ContextMenu("OutputDataOnlyShow")]
    void OutputDataOnlyShow()
    {
        Debug.Log("Output Only Show....");

        string path = Application.dataPath + "/Output/" + outputFileName + "Show.txt";

        StreamWriter sw = null;

        if (!File.Exists(path))
            sw = File.CreateText(path);

        if (sw != null)
            sw.Close();

        string[] s = new string[prefabs.Count + 1];

        s[0] = "HP\t\tDefense\t\tAttack\t\tMoveSpeed\t\tAttackDistance\t\tAttackInterval\t\tPeopleAdditionalProbability\t\tName";

        for (int i = 0; i < prefabs.Count; i++)
        {
            Enemy.Data _data = prefabs[i].GetComponent<Enemy>().enemyData;

            s[i + 1] = _data.HP + "\t\t\t" +
                _data.Defense + "\t\t\t" + _data.Attack + "\t\t\t" +
                _data.MoveSpeed + "\t\t\t" + _data.AttackDistance + "\t\t\t" + _data.AttackInterval + "\t\t\t"
                + _data.PeopleAdditionalProbability + "\t\t\t\t\t\t" +
                _data.Name;
        }

        File.WriteAllLines(path, s);

        Debug.Log("Output Finish!");
    }

    [ContextMenu("ResetData")]
    void ResetData()
    {
        Debug.Log("Reset....");

        string path = Application.dataPath + "/Output/" + outputFileName + ".txt";

        string[] s = new string[prefabs.Count + 1];

        // The preallocated array is replaced by the file's lines. A file with fewer than
        // prefabs.Count + 1 lines throws on s[i + 1].
        s = File.ReadAllLines(path);

        for (int i = 0; i < prefabs.Count; i++)
        {
            // Splits on single spaces, so only the OutputData layout parses here. In a tab-padded
            // OnlyShow file each row stays one token, and float.Parse fails on it.
            string[] _s = s[i + 1].Split(' ');
            Enemy.Data _data = prefabs[i].GetComponent<Enemy>().enemyData;

            _data.HP = float.Parse(_s[0]);
            _data.Defense = float.Parse(_s[1]);
            _data.Attack = float.Parse(_s[2]);
            _data.MoveSpeed = float.Parse(_s[3]);
            _data.AttackDistance = float.Parse(_s[4]);
            _data.AttackInterval = float.Parse(_s[5]);
            _data.PeopleAdditionalProbability = float.Parse(_s[6]);
        }

        Debug.Log("Reset Finish!");
    }
}
