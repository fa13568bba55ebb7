/*
 * Plays the button sound, then starts the Windows on-screen keyboard from its fixed System32 path
 * as a separate process.
 */
using UnityEngine;
using System.Diagnostics;

public class KeyBoardSet : MonoBehaviour
{
    //配置虚拟键盘

    public void OpenKeyBoard(){
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
        //监听输入框是否被点击
        //如果被点击则通过进程打开系统自带的虚拟键盘
        Process.Start(@"C:\Windows\System32\osk.exe");

    }
    

}
