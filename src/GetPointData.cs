using System.IO;
using UnityEngine;

/// <summary>
/// Samples the three transforms every half second into pipe-separated "x,y,z" lists and writes them
/// to a file once, when our stops moving.
/// </summary>
public class GetPointData : MonoBehaviour
{
    public Transform left;
    public Transform right;
    public Transform our;
    private string lStr = "";
    private string rStr = "";
    private string oStr = "";
    float t=0;
    Vector3 lastPos = Vector3.zero;
    bool isWriter = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        if (!isWriter)
        {

            t += Time.deltaTime;
            if (t > .5f)
            {




                // This runs before the current sample is appended, so the sample at the stop
                // moment is not written. If our is at the origin on the first tick, the file is
                // written with empty lists.
                if (our.position == lastPos)
                {
                    WriteData();
                    isWriter=true;
                }

                
                t= 0;
                // An empty string marks the first sample, so there is no leading separator, e.g.
                // "1.00,2.00,3.00|1.50,2.00,3.00".
                if (lStr == ""){

                    lStr = left.position.x.ToString("0.00") + "," + left.position.y.ToString("0.00") + "," + left.position.z.ToString("0.00");
                }
                else
                {
                    lStr = lStr + "|" + left.position.x.ToString("0.00") + "," + left.position.y.ToString("0.00") + "," + left.position.z.ToString("0.00");
                }

                if (rStr == "")
                {

                    rStr = right.position.x.ToString("0.00") + "," + right.position.y.ToString("0.00") + "," + right.position.z.ToString("0.00");
                }
                else
                {
                    rStr = rStr + "|" + right.position.x.ToString("0.00") + "," + right.position.y.ToString("0.00") + "," + right.position.z.ToString("0.00");
                }

                if (oStr == "")
                {

                    oStr = our.position.x.ToString("0.00") + "," + our.position.y.ToString("0.00") + "," + our.position.z.ToString("0.00");
                }
                else
                {
                    oStr = oStr + "|" + our.position.x.ToString("0.00") + "," + our.position.y.ToString("0.00") + "," + our.position.z.ToString("0.00");
                }

                lastPos = our.position;

            }
        }
    






    }

    
    void WriteData()
    {
        string folderPath = "D:\\Unity_Project\\sqrsxt_zed_4.0\\PointsData";  // 指定文件夹路径
        string fileName = "data.txt";  // 文件名
        string[] lines = { "lStr:" + lStr, "rStr:" + rStr, "oStr:" + oStr };  // 要写入的行

        string filePath = Path.Combine(folderPath, fileName);  // 组合文件路径

        try
        {
            if (!Directory.Exists(folderPath))  // 检查文件夹是否存在
            {
                Directory.CreateDirectory(folderPath);  // 创建文件夹
            }
            File.WriteAllLines(filePath, lines);  // 写入文件
        }
        catch (System.Exception e)
        {
            // Errors only go to the console, and isWriter is still set afterwards, so a failed
            // write is not retried.
            System.Console.WriteLine("An error occurred: " + e.Message);
        }
    }
}
