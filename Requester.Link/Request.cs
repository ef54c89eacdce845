/*
 * Each public method downloads a video page over HTTP with the default credentials, reads the
 * whole body and uses regular expressions to pull out a download address and a title. Every method
 * returns two strings: [0] the address with an extension suffix such as "&.flv", and [1] the
 * title. The fields keep the last request, response, page text and pattern, and each call
 * overwrites them.
 */
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

namespace Requester.Link
{
public class Request
{
	private WebRequest		wr;
	private HttpWebResponse	httpwr;
	private string			content;
	private Regex	regex;

	public string[]	veoh(string link)
	{
		string[]	result = new string[2];
		wr = WebRequest.Create(link);
		wr.Credentials = CredentialCache.DefaultCredentials;
		httpwr = (HttpWebResponse)wr.GetResponse();
		StreamReader	reader = new StreamReader(httpwr.GetResponseStream());
		content = reader.ReadToEnd(); 
		reader.Close();
		// The page gives no title: [1] holds the marker "dl", [0] the address, as in the others.
		result[1] = "dl";
		regex = new Regex("http://ex-cache.veoh.com/[^&]*", RegexOptions.IgnoreCase);
		// Matches(...)[0] throws when no address is found, whereas the other methods'
		// Match(...).Value yields an empty string.
		result[0] = regex.Matches(content)[0].Value + "&.mp4";
		return (result);
	}

	public string[]	google(string link)
	{
		string[]	result = new string[2];
		wr = WebRequest.Create(link);
		wr.Credentials = CredentialCache.DefaultCredentials;
		httpwr = (HttpWebResponse)wr.GetResponse();
		StreamReader	reader = new StreamReader(httpwr.GetResponseStream());

		content = reader.ReadToEnd(); 
		reader.Close();
		regex = new Regex("(?<=<div class=\"title\" title=\").{1,100}(?=\")", RegexOptions.IgnoreCase);
		result[1] = regex.Match(content).Value;
		// The lookahead ends the match before "=http" without taking it, and because the
		// quantifier is greedy the last such spot within 450 characters wins.
		regex = new Regex("(?<=&videoUrl=).{1,450}(?==http)", RegexOptions.IgnoreCase);
		string	videoUrl = regex.Match(content).Value;
		videoUrl = videoUrl.Replace("%26", "&");
		videoUrl = videoUrl.Replace("%3A", ":");
		videoUrl = videoUrl.Replace("%2F", "/");
		videoUrl = videoUrl.Replace("%3F", "?");
		// Plain "=" signs are dropped before "%3D" becomes "=", so only encoded ones survive;
		// swapping these two lines would remove them all.
		videoUrl = videoUrl.Replace("=", "");
		videoUrl = videoUrl.Replace("%3D", "=");
		result[0] = videoUrl + "&.flv";
		return (result);
	}

	public string[] dailymotion(string link)
	{
		string[]	result = new string[2];
		wr = WebRequest.Create(link);
		wr.Credentials = CredentialCache.DefaultCredentials;
		httpwr = (HttpWebResponse)wr.GetResponse();
		StreamReader	reader = new StreamReader(httpwr.GetResponseStream());

		content = reader.ReadToEnd(); 
		reader.Close();
		regex = new Regex("(?<=<h1 class=\"nav with_uptitle\">).{1,100}(?=</h1>)", RegexOptions.IgnoreCase);
		result[1] = regex.Match(content).Value;
		regex = new Regex("(?<=%2Fget).{1,100}(?=%40%40)", RegexOptions.IgnoreCase);
		string	videoPath = regex.Match(content).Value;
		videoPath = videoPath.Replace("%2F", "/");
		videoPath = videoPath.Replace("%3F", "?");
		videoPath = videoPath.Replace("=", "");
		videoPath = videoPath.Replace("%3D", "=");
		result[0] = "http://www.dailymotion.com/get" + videoPath + "&.flv";
		return (result);
	}

	public string[] youtube(string link)
	{
		string[]	result = new string[2];
		wr = WebRequest.Create(link);
		wr.Credentials = CredentialCache.DefaultCredentials;
		httpwr = (HttpWebResponse)wr.GetResponse();
		StreamReader	reader = new StreamReader(httpwr.GetResponseStream());

		content = reader.ReadToEnd(); 
		reader.Close();
		regex = new Regex("(?<=content=\").{1,100}(?=\">)", RegexOptions.IgnoreCase);
		result[1] = regex.Match(content).Value;
		regex = new Regex(	"v=[^&]*", 
							RegexOptions.Compiled 
							| RegexOptions.IgnoreCase);
		string	videoId = regex.Match(link).Value;
		// The id comes from the link, not the page; Substring(2) drops "v=" and throws if the link
		// has no "v=".
		videoId = videoId.Substring(2);
		regex = new Regex(	"&t=[^&]*",
							RegexOptions.Compiled
							| RegexOptions.IgnoreCase);
		// The token keeps its leading "&t=", so it can follow the id directly, or it is empty when
		// absent.
		string	token = regex.Match(content).Value;
		result[0] =	"http://www.youtube.com/get_video.php?video_id="
					+ videoId + token + "&.flv";
		return (result);
	}
}
}
