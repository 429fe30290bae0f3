/*
 * Mostly static helpers: recursive file listing and deletion, sprite loading through
 * ResourceManager, random picks, text read from StreamingAssets, disk or a URL, SMTP mail, DOTween
 * fades, async scene loads and 2D segment geometry. DeleteAllDirectory calls DeleteAllFile,
 * RandomItem calls RandomRange and GetIntersection filters through IsInsideLine; the IEnumerator
 * methods run only when started as coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Threading;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public class UnityHelper
{

	/// <summary>
	/// 获取文件夹下的路径
	/// </summary>
	public static List<string> GetPathFileFullNameList(string path, string fileType = null)
	{
		List<string> filesPath = new List<string>();
		if (!Directory.Exists(path))
		{
			return filesPath;
		}

		DirectoryInfo directorys = new DirectoryInfo(path);
		FileInfo[] fileInfos = directorys.GetFiles("*", SearchOption.AllDirectories);
		for (int i = 0; i < fileInfos.Length; i++)
		{
			// Extension keeps its leading dot and is compared case-sensitively, so pass ".png"; a
			// null fileType keeps every file.
			if (fileType == null || fileInfos[i].Extension == fileType)
			{
				filesPath.Add(fileInfos[i].FullName);
			}
		}

		return filesPath;
	}

	/// <summary>
	/// 获取文件夹下的路径
	/// </summary>
	public static List<string> GetPathFileFullNameList(string path, List<string> fileTypes)
	{
		List<string> filesPath = new List<string>();
		if (!Directory.Exists(path))
		{
			return filesPath;
		}

		DirectoryInfo directorys = new DirectoryInfo(path);
		FileInfo[] fileInfos = directorys.GetFiles("*", SearchOption.AllDirectories);
		for (int i = 0; i < fileInfos.Length; i++)
		{
			if (fileTypes == null || fileTypes.Contains(fileInfos[i].Extension))
			{
				filesPath.Add(fileInfos[i].FullName);
			}
		}

		return filesPath;
	}

	/// <summary>
	/// 删除文件夹下所有文件
	/// </summary>
	public static void DeleteAllFile(string fullPath, string searchPattern = "*")
	{
		if (Directory.Exists(fullPath))
		{
			DirectoryInfo rootDir = new DirectoryInfo(fullPath);
			FileInfo[] fileInfoArray = rootDir.GetFiles(searchPattern, SearchOption.AllDirectories);
			foreach (FileInfo fileInfo in fileInfoArray)
			{
				File.Delete(fileInfo.FullName);
			}
		}
	}

	/// <summary>
	/// 删除文件夹下所有文件
	/// </summary>
	public static void DeleteAllDirectory(string fullPath)
	{
		if (!Directory.Exists(fullPath))
		{
			return;
		}

		DirectoryInfo rootDir = new DirectoryInfo(fullPath);
		DeleteAllFile(rootDir.FullName, "*");

		// This listing includes nested levels that a recursive call on their parent may already
		// have deleted, and the existence check at the top then returns early for them.
		DirectoryInfo[] subDirArray = rootDir.GetDirectories("*", SearchOption.AllDirectories);
		foreach (DirectoryInfo subDir in subDirArray)
		{
			DeleteAllDirectory(subDir.FullName);
		}

		// Directory.Delete without the recursive flag needs an empty folder, so the contents go
		// first, and then Unity's sibling .meta file is removed.
		Directory.Delete(rootDir.FullName);
		//delete meta
		if (File.Exists(rootDir.FullName + ".meta"))
		{
			File.Delete(rootDir.FullName + ".meta");
		}
	}

	/// <summary>
	/// 检查文件是否存在
	/// </summary>
	public static bool FileExist(string filePath)
	{
		return File.Exists(filePath);
	}

	/// <summary>
	/// 更新图片
	/// </summary>
	public static void UpdateSprite(string resPath, Image image)
	{
		try
		{
			// A missing sprite only logs a warning and still sets overrideSprite to null, so the
			// Image falls back to its own sprite.
			Sprite sprite = ResourceManager.Instance.LoadResource<Sprite>(resPath);
			if (sprite == null)
			{
				Debug.LogWarning("未找到图片:" + resPath);
			}

			image.overrideSprite = sprite;
		}
		catch (Exception e)
		{
			Debug.LogError(e);
		}
	}
	
	public static void UpdateSprite(string resPath, SpriteRenderer spriteRenderer)
	{
		try
		{
			// Here a missing sprite leaves the renderer's current sprite as it was.
			Sprite sprite = ResourceManager.Instance.LoadResource<Sprite>(resPath);
			if (sprite == null)
			{
				Debug.LogWarning("未找到图片:" + resPath);
			}
			else
			{
				spriteRenderer.sprite = sprite;
			}
		}
		catch (Exception e)
		{
			Debug.LogError(e);
		}
	}

	/// <summary>
	/// 随机获取列表中的一项，可传入最小最大值
	/// </summary>
	public static T RandomItem<T>(List<T> list, int min = 0, int max = -1)
	{
		if (list == null || list.Count == 0)
		{
			return default(T);
		}

		// -1 means the whole list; the int range excludes max, so with 4 items the index runs 0 to
		// 3, and max must not exceed Count.
		if (max == -1)
		{
			max = list.Count;
		}

		return list[RandomRange(min, max)];
	}

	/// <summary>
	///随机一个整数 value >= min && value < max
	/// </summary>
	public static int RandomRange(int min, int max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	/// <summary>
	///随机一个浮点数 value >= min, value < max
	/// </summary>
	public static float RandomRange(float min, float max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	/// <summary>
	/// 读取StreamingAssets内容
	/// </summary>
	public static string GetTextForStreamingAssets(string fullPath)
	{
		string uri;
		if (Application.platform == RuntimePlatform.Android)
		{
			uri = fullPath;
		}
		else
		{
			uri = ("file://" + Application.streamingAssetsPath + "/" + fullPath) + ".csv";
		}

		UnityWebRequest request = UnityWebRequest.Get(uri);
		request.timeout = 5;
		request.SendWebRequest();
		// The empty loop blocks the calling thread until the request ends, which makes the result
		// synchronous; the 5-second timeout ends a stalled request.
		while (!request.isDone && !request.isNetworkError)
		{
		}

		if (request.isNetworkError || request.isHttpError)
		{
			Debug.LogError("error while reading files : " + uri);
			Debug.LogError(request.error);
			return "";
		}
		else
		{
			return request.downloadHandler.text;
		}
	}
	

	public static string GetTextForFullPath(string fullPath)
	{
		try
		{
			// FileShare.ReadWrite allows reading a file that another process has open for writing;
			// any failure is logged and returns an empty string.
			using (FileStream file = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				return new StreamReader(file).ReadToEnd();
			}
		}
		catch (Exception e)
		{
			Debug.LogError(e);
			return "";
		}
	}

	/// <summary>
	/// 获取远程文本
	/// </summary>
	public static IEnumerator GetTextForRemote(string url, Action<string> callback)
	{
		Debug.Log("url:" + url);
		UnityWebRequest request = UnityWebRequest.Get(url);
		request.timeout = 30;
		// The coroutine resumes once the request ends; a non-null callback then gets the body, or
		// an empty string on a network or HTTP error.
		yield return request.SendWebRequest();
		if (request.isNetworkError || request.isHttpError)
		{
			Debug.LogError("UnityWebRequest file : " + url);
			Debug.LogError(request.error);
			callback?.Invoke("");
		}
		else
		{
			callback?.Invoke(request.downloadHandler.text);
		}
	}

	/// <summary>
	/// 发送邮件
	/// </summary>
	public static void SendEmail(string smtpAddress, int port, string subject, string toEmail, string fromEmail,
		string password, string content)
	{
		// The blocking SMTP send runs on a background thread, so it neither stalls the frame nor
		// keeps the process alive; failures are only logged.
		new Thread(() =>
		{
			try
			{
				MailMessage Mail = new MailMessage();
				Mail.From = new MailAddress(fromEmail);
				Mail.To.Add(toEmail);
				Mail.Subject = subject;
				Mail.Body = content;

				//设置SMTP服务器
				SmtpClient smtpclient = new SmtpClient(smtpAddress);
				smtpclient.Port = port;
				//邮箱账户名和密码
				smtpclient.Credentials = new NetworkCredential(fromEmail, password);
				//是否启用 SSL（安全套接字层）
				smtpclient.EnableSsl = true;
				//发送
				smtpclient.Send(Mail);
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
		}) {IsBackground = true}.Start();
	}

	/// <summary>
	/// 淡出并销毁物体
	/// </summary>
	public static void SetObjectFadeOut(GameObject gameObj, float time, Action callBack)
	{
		// Every Image or Text reached, here and through recursion, gets its own fade sequence
		// ending in callBack, so callBack runs once per sequence and never if none is found.
		Transform trans = gameObj.transform;
		Image image = gameObj.GetComponent<Image>();
		if (image != null)
		{
			Tween onfade = image.DOFade(0, time);
			Sequence s = DOTween.Sequence();
			s.Append(onfade);
			s.AppendCallback(() => { callBack.Invoke(); });
			s.SetLoops(1);
		}

		for (int i = 0; i < trans.childCount; i++)
		{
			Transform child = trans.GetChild(i);
			Image img = child.gameObject.GetComponent<Image>();
			if (img != null)
			{
				Tween onfade1 = img.DOFade(0, time);
				Sequence s1 = DOTween.Sequence();
				s1.Append(onfade1);
				s1.AppendCallback(() => { callBack.Invoke(); });
				s1.SetLoops(1);
			}
			
			Text text = child.gameObject.GetComponent<Text>();
			if (text != null)
			{
				Tween onfade1 = text.DOFade(0, time);
				Sequence s1 = DOTween.Sequence();
				s1.Append(onfade1);
				s1.AppendCallback(() => { callBack.Invoke(); });
				s1.SetLoops(1);
			}

			if (child.childCount > 0)
			{
				SetObjectFadeOut(child.gameObject, time, callBack);
			}
		}
	}

	/// <summary>
	/// 异步加载场景
	/// </summary>
	public static void LoadSceneAsync(string sceneName, Action completed = null)
	{
		AsyncOperation operation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
		operation.completed += (AsyncOperation e) => { completed?.Invoke(); };
	}

	/// <summary>
	/// 等待tween结束
	/// </summary>
	public static IEnumerator WaitUntilTweenCompeletd(Tween tween)
	{
		bool finished = false;
		tween.onComplete = () => { finished = true; };
		yield return new WaitUntil(() => finished);
	}

	/// <summary>
	/// 获得两线段交点
	/// </summary>
	public static Vector2 GetIntersection(Vector2 lineAStart, Vector2 lineAEnd, Vector2 lineBStart, Vector2 lineBEnd,
		bool isInside = true)
	{
		float xA1 = lineAStart.x;
		float yA1 = lineAStart.y;
		float xA2 = lineAEnd.x;
		float yA2 = lineAEnd.y;
		float xB1 = lineBStart.x;
		float yB1 = lineBStart.y;
		float xB2 = lineBEnd.x;
		float yB2 = lineBEnd.y;

		// Two vertical or two horizontal segments have no single crossing and return Vector3.zero,
		// the same value as a miss.
		if (xA1 == xA2 && xB1 == xB2 && xA1 == xB1)
		{
			return Vector3.zero;
		}

		if (yA1 == yA2 && yB1 == yB2 && yA1 == yB1)
		{
			return Vector3.zero;
		}

		if (xA1 == xA2 && xB1 == xB2)
		{
			return Vector3.zero;
		}

		if (yA1 == yA2 && yB1 == yB2)
		{
			return Vector3.zero;
		}

		float xTemp;
		float yTemp;

		// A vertical segment has no finite slope, so x comes from it and y from the other line's y
		// = kx + b; A at x = 2 with B from (0,0) to (4,4) gives (2,2).
		if (xA1 == xA2)
		{
			float kB = (yB2 - yB1) / (xB2 - xB1);
			float bB = -kB * xB1 + yB1;
			xTemp = xA1;
			yTemp = bB + kB * xA1;
		}
		else if (xB1 == xB2)
		{
			float kA = (yA2 - yA1) / (xA2 - xA1);
			float bA = -kA * xA1 + yA1;
			xTemp = xB1;
			yTemp = bA + kA * xB1;
		}
		else
		{
			float kA = (yA2 - yA1) / (xA2 - xA1);
			float bA = -kA * xA1 + yA1;
			float kB = (yB2 - yB1) / (xB2 - xB1);
			float bB = -kB * xB1 + yB1;
			// From kA·x + bA = kB·x + bB, x = (bA − bB)/(kB − kA); the lines y = x and y = −x + 4
			// give x = (0 − 4)/(−1 − 1) = 2, y = 2.
			xTemp = (bA - bB) / (kB - kA);
			yTemp = bB + kB * xTemp;
		}

		// With isInside the point must lie within both segments; without it the crossing of the
		// infinite lines is returned.
		if (isInside)
		{
			if (IsInsideLine(lineAStart, lineAEnd, xTemp, yTemp) && IsInsideLine(lineBStart, lineBEnd, xTemp, yTemp))
			{
				return new Vector3(xTemp, yTemp,0);
			}
		}
		else
		{
			return new Vector3(xTemp, yTemp,0);
		}

		return Vector3.zero;
	}

	/// <summary>
	/// 坐标是否在线段上
	/// </summary>
	private static bool IsInsideLine(Vector2 start, Vector2 end, float x, float y)
	{
		// Checking each axis range is enough because the point was computed on the line through
		// the endpoints.
		return (x >= start.x && x <= end.x || x >= end.x && x <= start.x) &&
		       (y >= start.y && y <= end.y || y >= end.y && y <= start.y);
	}
	
	/// <summary>
	/// Unlike the other helpers this is an instance method; it returns the distance from position
	/// to the segment, either the nearest endpoint or the triangle height derived from Heron's
	/// area.
	/// </summary>
	public double PointToLine(Vector2 point1, Vector2 point2, Vector2 position)
	{
		//线段的边长
		double lineLineLength = Vector2.Distance(point1, point2);
		double point1ToPositionLength = Vector2.Distance(point1, position);
		double point2ToPositionLength = Vector2.Distance(point2, position);
 
		// A position within 1e-6 of either endpoint has distance 0; a segment that short is
		// treated as the single point point1.
		if (point2ToPositionLength <= 0.000001 || point1ToPositionLength <= 0.000001) return 0;
		if (lineLineLength <= 0.000001) return point1ToPositionLength;
		// If the side opposite point1 squared is at least the sum of the other two squared, the
		// angle at point1 is not acute, so point1 is the nearest point.
		if (point2ToPositionLength * point2ToPositionLength >= lineLineLength * lineLineLength + point1ToPositionLength * point1ToPositionLength) return point1ToPositionLength;
		if (point1ToPositionLength * point1ToPositionLength >= lineLineLength * lineLineLength + point2ToPositionLength * point2ToPositionLength) return point2ToPositionLength;
		//海伦公式
		var p = (lineLineLength + point1ToPositionLength + point2ToPositionLength) / 2.0;
		var s = Math.Sqrt(p * (p - lineLineLength) * (p - point1ToPositionLength) * (p - point2ToPositionLength));
		return 2.0 * s / lineLineLength;
	}
	
	/// <summary>
	/// Resources.Load takes a path relative to a Resources folder, without extension, and returns
	/// null when no asset of type T is found.
	/// </summary>
	public static T GetAssetConfig<T>(string path) where T : Object
	{
		return Resources.Load<T>(path);
	}
}
