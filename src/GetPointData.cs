/*
 * Samples the world positions of three transforms every half second. Once the third one, our, has
 * stopped moving, it writes all samples to a text file and stops sampling. Each sample is "x,y,z"
 * with two decimals in invariant culture, samples are joined by "|", and the file gets three lines
 * prefixed lStr:, rStr: and oStr:.
 */
using System.Globalization;
using System.IO;
using UnityEngine;

public class GetPointData : MonoBehaviour
{
    public Transform left;
    public Transform right;
    public Transform our;
    private string lStr = "";
    private string rStr = "";
    private string oStr = "";
    /// <summary>
    /// Seconds since the last sample. It is reset to 0 rather than reduced by 0.5, so each spacing
    /// is a little over half a second.
    /// </summary>
    float t=0;
    /// <summary>
    /// Position of our at the previous sample. It starts at the origin but is compared only once
    /// oStr holds a sample.
    /// </summary>
    Vector3 lastPos = Vector3.zero;
    /// <summary>
    /// Becomes true only when WriteData succeeds; after that, Update does nothing more.
    /// </summary>
    bool isWritten = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        if (!isWritten)
        {

            t += Time.deltaTime;
            if (t > .5f)
            {




                // This runs before the current sample is appended, so the sample at the stop
                // moment is not written. The first tick has no earlier sample to compare with.
                // A failed write is tried again on the next tick.
                if (oStr != "" && our.position == lastPos)
                {
                    isWritten = WriteData();
                }

                
                t= 0;
                if (lStr == ""){

                    // Invariant culture keeps the decimal point a dot under any system locale, so
                    // the comma still works as a separator: (1.234, 0, -2.5) gives
                    // "1.23,0.00,-2.50".
                    lStr = left.position.x.ToString("0.00", CultureInfo.InvariantCulture) + "," + left.position.y.ToString("0.00", CultureInfo.InvariantCulture) + "," + left.position.z.ToString("0.00", CultureInfo.InvariantCulture);
                }
                else
                {
                    lStr = lStr + "|" + left.position.x.ToString("0.00", CultureInfo.InvariantCulture) + "," + left.position.y.ToString("0.00", CultureInfo.InvariantCulture) + "," + left.position.z.ToString("0.00", CultureInfo.InvariantCulture);
                }

                if (rStr == "")
                {

                    rStr = right.position.x.ToString("0.00", CultureInfo.InvariantCulture) + "," + right.position.y.ToString("0.00", CultureInfo.InvariantCulture) + "," + right.position.z.ToString("0.00", CultureInfo.InvariantCulture);
                }
                else
                {
                    rStr = rStr + "|" + right.position.x.ToString("0.00", CultureInfo.InvariantCulture) + "," + right.position.y.ToString("0.00", CultureInfo.InvariantCulture) + "," + right.position.z.ToString("0.00", CultureInfo.InvariantCulture);
                }

                if (oStr == "")
                {

                    oStr = our.position.x.ToString("0.00", CultureInfo.InvariantCulture) + "," + our.position.y.ToString("0.00", CultureInfo.InvariantCulture) + "," + our.position.z.ToString("0.00", CultureInfo.InvariantCulture);
                }
                else
                {
                    oStr = oStr + "|" + our.position.x.ToString("0.00", CultureInfo.InvariantCulture) + "," + our.position.y.ToString("0.00", CultureInfo.InvariantCulture) + "," + our.position.z.ToString("0.00", CultureInfo.InvariantCulture);
                }

                // Recorded after the sample is appended, so the next tick compares against this
                // sample's position.
                lastPos = our.position;

            }
        }
    






    }

    
    /// <summary>
    /// Rewrites the whole file on each call with the three accumulated strings, creating the folder
    /// first if it is absent. Any exception is logged and returns false, so the caller keeps
    /// sampling and tries again later.
    /// </summary>
    bool WriteData()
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
            return true;
        }
        catch (System.Exception e)
        {
            Debug.LogError("An error occurred: " + e.Message);
            return false;
        }
    }
}
