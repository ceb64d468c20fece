/*
 * Sharing contracts: overloads share a screenshot, text or a texture, either through a general
 * share or to Twitter, Facebook, Instagram, Google Plus or mail. Most destinations have one
 * overload with a texture and one without. GetScreenshot supplies an image. There is one event per
 * destination, plus a general onShare.
 */
using UnityEngine;

public interface IShareCommand {
	void ShareScreenshot();
	void ShareScreenshot(string message);
	void ShareMedia(string message);
	void ShareMedia(Texture2D texture);
	void ShareMedia(string message, Texture2D texture);
	void ShareTwitter(string title, string message);
	void ShareTwitter(string title, string message, Texture2D texture);
	void ShareFacebook(string title, string message);
	void ShareFacebook(string title, string message, Texture2D texture);
	void ShareInstagram(Texture2D texture);
	void ShareInstagram(string title, string message, Texture2D texture);
	void ShareGooglePlus(string message);
	void ShareGooglePlus(string message, Texture2D texture);
	void ShareMail(string title, string message, string subject, string recipients);
	void ShareMail(string title, string message, string subject, string recipients, Texture2D texture);
}

public interface IShareData {
	Texture2D GetScreenshot();
}

public interface IShareListener {
	event Event onShareFacebook;
	event Event onShareTwitter;
	event Event onShareInstagram;
	event Event onShareGooglePlus;
	event Event onShareMail;
	event Event onShare;
}
