/*
 * Editor context-menu actions that write the Weapon stats of each listed prefab to a text file and
 * read them back. OutputData writes space-separated rows, OutputDataOnlyShow writes a tab-padded
 * copy for viewing to its own file (name + "Show"), and ResetData parses rows back by matching
 * row i+1 to prefabs[i].
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class OutputWeapon : MonoBehaviour {

    public string outputFileName;

    /// <summary>
    /// The list order defines which file row belongs to which prefab, and each entry needs a Weapon
    /// component.
    /// </summary>
    public List<GameObject> prefabs = new List<GameObject>();

	[ContextMenu("OutputData")]
	void OutputData()
	{
		Debug.Log("Output....");

		string path = Application.dataPath + "/Output/" + outputFileName + ".txt";

		StreamWriter sw = null;

		// Creates the file if missing and closes it immediately; WriteAllLines then overwrites it.
		// The Output folder must exist.
		if (!File.Exists (path))
			sw = File.CreateText (path);

		if (sw != null)
			sw.Close();

		string[] s = new string[prefabs.Count + 1];

        s[0] = "Attack Interval Distance Type Name";

        for (int i = 0; i < prefabs.Count; i++)
        {
            Weapon.Data _data = prefabs[i].GetComponent<Weapon>().weaponData;

            // Five space-separated columns per row, in the header's order.
            s[i + 1] = _data.Attack + " " + _data.Interval + " " + _data.Distance + " " + _data.type + " " + _data.Name;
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

        s[0] = "Attack\t\tInterval\t\tDistance\t\tType\t\tName";

        for (int i = 0; i < prefabs.Count; i++)
        {
            Weapon.Data _data = prefabs[i].GetComponent<Weapon>().weaponData;

            s[i + 1] = _data.Attack + "\t\t\t" + _data.Interval + "\t\t\t" + _data.Distance + "\t\t\t" + _data.type + "\t\t\t" + _data.Name;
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

        s = File.ReadAllLines(path);

        for (int i = 0; i < prefabs.Count; i++)
        {
            // Expects the single-space layout from OutputData. Only Attack, Interval and Distance
            // are restored; Type and Name are left untouched.
            string[] _s = s[i + 1].Split(' ');
            Weapon.Data _data = prefabs[i].GetComponent<Weapon>().weaponData;

            _data.Attack = float.Parse(_s[0]);
            _data.Interval = float.Parse(_s[1]);
            _data.Distance = float.Parse(_s[2]);
        }

        Debug.Log("Reset Finish!");
    }
}
