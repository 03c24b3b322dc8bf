/*
 * Keeps patch entries (type, name, URL, version) keyed by name and writes them as JSON to a
 * VersionInfo file under temporaryCachePath/Assets. Import accepts two shapes: a VersionInfo
 * array, as Save writes, or a server shape with separate entityVersions and assetVersions arrays
 * that map to Table and AssetBundle types. CheckPatch builds a local and a server VersionInfo,
 * imports the server data and saves it over the file.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;

namespace Lorneren
{
	public class VersionInfo 
	{
		public Dictionary<string, PatchInfo> patchInfos = new Dictionary<string, PatchInfo>();

		/// <summary>
		/// Also creates the Assets cache directory when it is missing, so that Save can open the
		/// file inside it.
		/// </summary>
		public string fullPath
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(Application.temporaryCachePath);
				sb.Append("/Assets/");
				if (!Directory.Exists(sb.ToString()))
					Directory.CreateDirectory(sb.ToString());
				sb.Append("VersionInfo");
				return sb.ToString();
			}
		}

		public void Load()
		{
			string path = fullPath;

			if(File.Exists(path))
			{
				FileInfo info = new FileInfo(path);
				if(info != null && info.Exists)
				{
					Debug.Log("text : " + info.OpenText().ReadToEnd());
					Import(new JSONObject(info.OpenText().ReadToEnd()));
					return;
				}
			}
			else
			{
				patchInfos.Clear();
			}
		}

		/// <summary>
		/// Builds the JSON by hand in the shape Import reads back: a VersionInfo array of objects
		/// with patchType, name, url and version, with commas only between entries. Values are
		/// appended as they are.
		/// </summary>
		public void Save()
		{
			StringBuilder sb = new StringBuilder();
			Dictionary<string, List<JSONObject>> iValueDict = new Dictionary<string, List<JSONObject>>();

			sb.Append("{\"VersionInfo\":[");

			bool isFirst = true; 
			foreach(var info in patchInfos.Values)
			{
				if(isFirst)
				{
					sb.Append("{");
					isFirst = false;
				}
				else
				{
					sb.Append(",{");
				}

				sb.Append("\"patchType\":\"");
				sb.Append(info.patchType.ToString());
				sb.Append("\",");

				sb.Append("\"name\":\"");
				sb.Append(info.name);
				sb.Append("\",");

				sb.Append("\"url\":\"");
				sb.Append(info.url);
				sb.Append("\",");

				sb.Append("\"version\":\"");
				sb.Append(info.version);
				sb.Append("\"}");
			}

			sb.Append("]}");

			string path = fullPath;

			// Deleting the old file first and opening with Create leaves only the newly written
			// text in the file.
			if(File.Exists(path))
			{	
				File.Delete(path);
			}

			FileStream fs = File.Open(path, FileMode.Create);
			StreamWriter writer = new StreamWriter(fs);
			writer.Write(sb.ToString());
			writer.Close();

			fs.Close();
		}

		/// <summary>
		/// The caller supplies the type because the server shape expresses it by which array holds
		/// the entry, not by a field.
		/// </summary>
		public PatchInfo ConvertPatchInfo(AssetType assetType, JSONObject data)
		{
			PatchInfo patchInfo = new PatchInfo();
			patchInfo.patchType = assetType;
			
			patchInfo.name = data.GetString("name");
			patchInfo.url = data.GetString("url");

			patchInfo.version = data.GetString("version");

			return patchInfo;
		}

		/// <summary>
		/// Clears first, so the result holds only this data. Names must be unique, because
		/// Dictionary.Add throws on a repeated name, including a name shared by a table entry and
		/// an asset entry.
		/// </summary>
		public void Import(JSONObject data)
        {
			patchInfos.Clear();

            if (data.Get("VersionInfo") != null)
            {
                var VersionInfo = data.GetJSONList("VersionInfo");
                if (VersionInfo != null)
                {
                    for (int i = 0; i < VersionInfo.Count; ++i)
                    {
                        var info = ConvertPatchInfo(Util.Parse<AssetType>( VersionInfo[i].GetString("patchType")), VersionInfo[i]);
						
                        patchInfos.Add(info.name, info);

						Debug.Log(info.name);
                    }
                }
            }
            else
            {
                var entityVersions = data.GetJSONList("entityVersions");
                var assetVersions = data.GetJSONList("assetVersions");

                if(entityVersions != null)
                {
                    for (int i = 0; i < entityVersions.Count; ++i)
                    {
                        var info = ConvertPatchInfo(AssetType.Table, entityVersions[i]);
                        patchInfos.Add(info.name, info);
                    }
                }

                if(assetVersions != null)
                {
                    for (int i = 0; i < assetVersions.Count; ++i)
                    {
                        var info = ConvertPatchInfo(AssetType.AssetBundle, assetVersions[i]);
                        patchInfos.Add(info.name, info);
                    }
                }
            }
		}
	}

	public class PatchManager
	{
        public static void CheckPatch(JSONObject data)
        {
			var localInfos = new VersionInfo();
			var serverInfos = new VersionInfo();

			localInfos.Load();
			serverInfos.Import(data);

			serverInfos.Save();
        }
	}
}
