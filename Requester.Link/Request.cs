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
		string[]	rTN = new string[2];
		wr = WebRequest.Create(link);
		wr.Credentials = CredentialCache.DefaultCredentials;
		httpwr = (HttpWebResponse)wr.GetResponse();
		StreamReader	reader = new StreamReader(httpwr.GetResponseStream());
		content = reader.ReadToEnd(); 
		reader.Close();
		// The page gives no title: [1] holds the marker "dl", [0] the address, as in the others.
		rTN[1] = "dl";
		regex = new Regex("http://ex-cache.veoh.com/[^&]*", RegexOptions.IgnoreCase);
		// Matches(content)[0] throws when the page has no ex-cache address. The suffix is added
		// after the matched text.
		rTN[0] = regex.Matches(content)[0].Value + "&.mp4";
		return (rTN);
	}

	public string[]	google(string link)
	{
		string[]	rTN = new string[2];
		wr = WebRequest.Create(link);
		wr.Credentials = CredentialCache.DefaultCredentials;
		httpwr = (HttpWebResponse)wr.GetResponse();
		StreamReader	reader = new StreamReader(httpwr.GetResponseStream());

		content = reader.ReadToEnd(); 
		reader.Close();
		// The title is capped at 100 characters. An empty string is stored when nothing matches.
		regex = new Regex("(?<=<div class=\"title\" title=\").{1,100}(?=\")", RegexOptions.IgnoreCase);
		Match	wtfMatch = regex.Match(content);
		rTN[1] = wtfMatch.Value;
		regex = new Regex("(?<=&videoUrl=).{1,450}(?==http)", RegexOptions.IgnoreCase);
		string	mystring = regex.Match(content).Value;
		mystring = mystring.Replace("%26", "&");
		mystring = mystring.Replace("%3A", ":");
		mystring = mystring.Replace("%2F", "/");
		mystring = mystring.Replace("%3F", "?");
		// Strip literal '=' before decoding %3D, so only encoded equals signs survive. For
		// example, "a%3Db=" becomes "a%3Db" and then "a=b".
		mystring = mystring.Replace("=", "");
		mystring = mystring.Replace("%3D", "=");
		rTN[0] = mystring + "&.flv";
		return (rTN);
	}

	public string[] dailymotion(string link)
	{
		string[]	rTN = new string[2];
		wr = WebRequest.Create(link);
		wr.Credentials = CredentialCache.DefaultCredentials;
		httpwr = (HttpWebResponse)wr.GetResponse();
		StreamReader	reader = new StreamReader(httpwr.GetResponseStream());

		content = reader.ReadToEnd(); 
		reader.Close();
		regex = new Regex("(?<=<h1 class=\"nav with_uptitle\">).{1,100}(?=</h1>)", RegexOptions.IgnoreCase);
		Match	wtf = regex.Match(content);
		rTN[1] = wtf.Value;
		regex = new Regex("(?<=%2Fget).{1,100}(?=%40%40)", RegexOptions.IgnoreCase);
		string	youwantfck = regex.Match(content).Value;
		youwantfck = youwantfck.Replace("%2F", "/");
		youwantfck = youwantfck.Replace("%3F", "?");
		// Same order as above: drop raw '=' first, then decode %3D.
		youwantfck = youwantfck.Replace("=", "");
		youwantfck = youwantfck.Replace("%3D", "=");
		rTN[0] = "http://www.dailymotion.com/get" + youwantfck + "&.flv";
		return (rTN);
	}

	public string[] youtube(string link)
	{
		string[]	rTN = new string[2];
		wr = WebRequest.Create(link);
		wr.Credentials = CredentialCache.DefaultCredentials;
		httpwr = (HttpWebResponse)wr.GetResponse();
		StreamReader	reader = new StreamReader(httpwr.GetResponseStream());

		content = reader.ReadToEnd(); 
		reader.Close();
		regex = new Regex("(?<=content=\").{1,100}(?=\">)", RegexOptions.IgnoreCase);
		Match	wtf = regex.Match(content);
		rTN[1] = wtf.Value;
		regex = new Regex(	"v=[^&]*", 
							RegexOptions.Compiled 
							| RegexOptions.IgnoreCase);
		string	ref1 = regex.Match(link).Value;
		// Drops the leading "v=" so only the id remains. This throws if the link has no "v=" part,
		// because Match.Value is then empty.
		ref1 = ref1.Substring(2);
		regex = new Regex(	"&t=[^&]*",
							RegexOptions.Compiled
							| RegexOptions.IgnoreCase);
		// Keeps the leading "&t=" so it can be appended directly after the id.
		string	ref2 = regex.Match(content).Value;
		rTN[0] =	"http://www.youtube.com/get_video.php?video_id="
					+ ref1 + ref2 + "&.flv";
		return (rTN);
	}
}
}
