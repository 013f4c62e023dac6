/*
 * Lists the files in a folder under the app's persistent data path as clickable entries in a
 * scroll view, and stores the player's choice in the shared SingletonManager. Typing a name and
 * saving puts the singleton in save mode with that name. Clicking a listed entry instead puts it
 * in manual-test mode and loads that file's contents into runningInfo. Both paths build recordname
 * the same way, as the folder name plus a slash plus the record name.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.Scripts.Libraries;
using Newtonsoft.Json;
using FitnessRun;

public class PlayerRecord : MonoBehaviour {

    public Text SelectedRecord;
    public Text CreatedRecord;
    public Transform ScrollOpenRecord;
    public InputField recordName; //輸入Record的名子.
    public GameObject recordPrefab;//從檔案讀進資料生成的Prefab.

    public void OnClickOpenRecord() //創建列表資料，將存入的record name顯示在上面.
    {
        // Old entries are removed first so that reopening the list does not stack duplicates;
        // Unity destroys them at the end of the frame.
        clearGrid();
        var info = new DirectoryInfo(Application.persistentDataPath + Path.DirectorySeparatorChar + Storage.SavePlayerRunningStatus); //讀取路徑檔名.
        info.Create(); // With none saved yet the folder is made, so the list opens empty.
        FileInfo[] fileInfo = info.GetFiles("*.*"); //取得資料夾中的所有檔案.
        GameObject[] recordcopy = new GameObject[fileInfo.Length]; //實例化(複製)列表中的每項物件.
        int count = 0;
        foreach (FileInfo f in fileInfo)
        {
            recordcopy[count] = Instantiate(recordPrefab);//把record項目生成出來.
            recordcopy[count].transform.SetParent(ScrollOpenRecord, false);//接上ScrollView，滑動捲軸.
            recordcopy[count].transform.GetComponent<RecordDetails>().Name.text = f.Name; //更改record項目的名子.
            // Each entry reports back through its Clicked event, which passes the clicked
            // RecordDetails to OnClickRecord.
            recordcopy[count].transform.GetComponent<RecordDetails>().Clicked += OnClickRecord;
            count++;
        }
    }

    void clearGrid() //清除上次生成欄位.
    {
        if (ScrollOpenRecord != null)
        {
            foreach (Transform child in ScrollOpenRecord)
            {
                if (child != null)
                {
                    GameObject.Destroy(child.gameObject);
                }
            }
        }
    }

    public void OnClickSaveRecord()  //紀錄存取位置.
    {
        SingletonManager.Instance.isUseManualTest = false;
        SingletonManager.Instance.isRecordSave = true;
        // The path is relative to the folder: typing run1 gives the folder name, a slash, then
        // run1. The two flags are set the opposite way to OnClickRecord.
        SingletonManager.Instance.recordname = Storage.SavePlayerRunningStatus + "/" + recordName.text;
        SelectedRecord.text = recordName.text;
    }

    void OnClickRecord(RecordDetails record) //儲存record資訊，並將內容存在Signleton
    {
        SingletonManager.Instance.isUseManualTest = true;
        SingletonManager.Instance.isRecordSave = false;
        SelectedRecord.text = record.Name.text;
        SingletonManager.Instance.recordname = Storage.SavePlayerRunningStatus + "/" + record.Name.text;
        SingletonManager.Instance.runningInfo = new List<SingletonManager.PlayerRun>();
        // Readfile receives the relative path built above, and its result replaces runningInfo.
        SingletonManager.Instance.runningInfo = SingletonManager.Instance.Readfile(SingletonManager.Instance.recordname);
        string jsonData = JsonConvert.SerializeObject(SingletonManager.Instance.runningInfo);
    }
}
