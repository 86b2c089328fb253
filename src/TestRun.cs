/*
 * Unity component whose Start runs Test once.
 */
using UnityEngine;

public class TestRun : MonoBehaviour
{	
	void Start()
    {

        Test();
    }

 	void Update()
 	{
 	}
 
 	#region 函数
    void Test()
    {

    }

    #endregion
}
