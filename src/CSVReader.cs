/*
 * Loads the weapon and skill tables from comma-separated files in the Data folder under the app's
 * base directory, once, when the static fields are first used. ReadRows drops the header line and
 * splits each row on commas, so no field can hold a comma. ReadBullet places each weapon by its
 * type and index columns, while ReadSkill keeps the file's order.
 */
using UnityEngine;
using System.IO;
using System.Globalization;

/// <summary>
/// The weapon table (3 types x 15) and the skill table (11), read from the data files that ship
/// beside the game.
/// </summary>
public class CSVReader {
	public static BulletData[][] arrBulletData = ReadBullet();
	public static SkillData[] MySkill = ReadSkill();

	static string[][] ReadRows(string file){
		string[] lines = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Data", file));
		string[][] rows = new string[lines.Length - 1][];
		// The first line names the columns.
		for(int i = 1; i < lines.Length; i++)
			rows[i - 1] = lines[i].Split(',');
		return rows;
	}

	static float Number(string s){
		// Invariant culture reads "1.5" the same on any machine locale.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static BulletData[][] ReadBullet(){
		BulletData[][] data = new BulletData[3][];
		for(int i = 0; i < data.Length; i++)
			data[i] = new BulletData[15];
		foreach(string[] r in ReadRows("Bullet.csv")){
			// Columns 0 and 1 give the slot: a row starting "1,4," lands in data[1][4]. The type
			// must be 0 to 2 and the index 0 to 14, and a slot with no row stays null.
			data[int.Parse(r[0])][int.Parse(r[1])] = new BulletData(r[2], r[3], int.Parse(r[4]), r[5], Number(r[6]), r[7], r[8], r[9],
				r[10], r[11], r[12], Number(r[13]), int.Parse(r[14]), int.Parse(r[15]), int.Parse(r[16]));
		}
		return data;
	}

	static SkillData[] ReadSkill(){
		string[][] rows = ReadRows("Skill.csv");
		SkillData[] data = new SkillData[rows.Length];
		for(int i = 0; i < rows.Length; i++){
			string[] r = rows[i];
			data[i] = new SkillData(int.Parse(r[0]), r[1], Number(r[2]), int.Parse(r[3]), r[4], r[5], r[6], r[7], r[8], r[9]);
		}
		return data;
	}
}
