/*
 * Editor context-menu actions that write the Equipment stats of each listed prefab to a text file
 * in the Output folder under Assets, and load them back. OutputData writes space-separated rows
 * for re-reading, OutputDataOnlyShow writes a tab-padded copy for viewing to its own file (name +
 * "Show"), and ResetData parses the rows into each prefab's equipmentData. Row i+1 always maps to
 * prefabs[i].
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class OutputEquipment : MonoBehaviour {

    public string outputFileName;

    /// <summary>
    /// The order must match the file's rows, and each entry needs an Equipment component.
    /// </summary>
    public List<GameObject> prefabs = new List<GameObject>();

	[ContextMenu("OutputData")]
	void OutputData()
	{
		Debug.Log("Output....");

		string path = Application.dataPath + "/Output/" + outputFileName + ".txt";

		StreamWriter sw = null;

		// Ensures the file exists and releases the writer before WriteAllLines replaces its
		// contents. The Output folder must already be there.
		if (!File.Exists (path))
			sw = File.CreateText (path);

		if (sw != null)
			sw.Close();

		string[] s = new string[prefabs.Count + 1];

        s[0] = "Defense Warm Grid MoveSpeed Distance Type Name";

        for (int i = 0; i < prefabs.Count; i++)
        {
            Equipment.Data _data = prefabs[i].GetComponent<Equipment>().equipmentData;

            // Type and Name are written but never read back by ResetData. Only the first five
            // columns round-trip.
            s[i + 1] = _data.Defense + " " +
                _data.Warm + " " + _data.AdditionalGrid + " " +
                _data.AdditionalMoveSpeed + " " + _data.AdditionalSightDistance + " "
                +_data.type + " " +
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

        s[0] = "Defense\t\tWarm\t\tGrid\t\tMoveSpeed\t\tDistance\t\tType\t\tName";

        for (int i = 0; i < prefabs.Count; i++)
        {
            Equipment.Data _data = prefabs[i].GetComponent<Equipment>().equipmentData;

            s[i + 1] = _data.Defense + "\t\t\t" +
                _data.Warm + "\t\t\t" + _data.AdditionalGrid + "\t\t\t" +
                _data.AdditionalMoveSpeed + "\t\t\t" + _data.AdditionalSightDistance + "\t\t\t"
                + _data.type + "\t\t\t" +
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

        // A file with fewer data rows than prefabs throws when s[i + 1] runs past the end.
        s = File.ReadAllLines(path);

        for (int i = 0; i < prefabs.Count; i++)
        {
            string[] _s = s[i + 1].Split(' ');
            Equipment.Data _data = prefabs[i].GetComponent<Equipment>().equipmentData;

            _data.Defense = float.Parse(_s[0]);
            _data.Warm = float.Parse(_s[1]);
            // Grid is parsed as an int, so that column must hold a whole number. A value like 1.5
            // makes int.Parse throw.
            _data.AdditionalGrid = int.Parse(_s[2]);
            _data.AdditionalMoveSpeed = float.Parse(_s[3]);
            _data.AdditionalSightDistance = float.Parse(_s[4]);
        }

        Debug.Log("Reset Finish!");
    }
}
