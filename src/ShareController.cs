/*
 * Starts Android share intents through the social plugin's gate for generic sharing, Twitter,
 * Facebook, Instagram, Google Plus and mail. Each call raises a matching event. The Twitter,
 * Facebook and Instagram shares pass a pattern string as the last intent argument, while the
 * generic shares pass an empty one. Screenshot helpers capture the screen into a texture, share
 * it, then destroy it. Every event is raised right after the gate call returns, not from a result
 * callback.
 */
using SA.Android.Social;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShareController : IShareData, IShareCommand, IShareListener
{
    /// <summary>
    /// These three patterns are passed as the last StartShareIntent argument by the Twitter,
    /// Facebook and Instagram shares.
    /// </summary>
    private const string TwitterPattern = "twi";

    private const string FacebookPattern = "facebook.katana";

    private const string InstagramPattern = "insta";

    /// <summary>
    /// Empty initial delegates let each share method raise its event without a null check.
    /// </summary>
    private Event shareFacebook = delegate { };

    private Event shareTwitter = delegate { };

    private Event shareInstagram = delegate { };

    private Event shareGooglePlus = delegate { };

    private Event shareMail = delegate { };

    /// <summary>
    /// Raised only by the ShareMedia overloads, so screenshot shares raise it too, but the
    /// platform-specific shares do not.
    /// </summary>
    private Event shareEvent = delegate { };

    public event Event onShareFacebook
    {
        add
        {
            this.shareFacebook = (Event)Delegate.Combine(this.shareFacebook, value);
        }
        remove
        {
            this.shareFacebook = (Event)Delegate.Remove(this.shareFacebook, value);
        }
    }

    public event Event onShareTwitter
    {
        add
        {
            this.shareTwitter = (Event)Delegate.Combine(this.shareTwitter, value);
        }
        remove
        {
            this.shareTwitter = (Event)Delegate.Remove(this.shareTwitter, value);
        }
    }

    public event Event onShareInstagram
    {
        add
        {
            this.shareInstagram = (Event)Delegate.Combine(this.shareInstagram, value);
        }
        remove
        {
            this.shareInstagram = (Event)Delegate.Remove(this.shareInstagram, value);
        }
    }

    public event Event onShareGooglePlus
    {
        add
        {
            this.shareGooglePlus = (Event)Delegate.Combine(this.shareGooglePlus, value);
        }
        remove
        {
            this.shareGooglePlus = (Event)Delegate.Remove(this.shareGooglePlus, value);
        }
    }

    public event Event onShareMail
    {
        add
        {
            this.shareMail = (Event)Delegate.Combine(this.shareMail, value);
        }
        remove
        {
            this.shareMail = (Event)Delegate.Remove(this.shareMail, value);
        }
    }

    public event Event onShare
    {
        add
        {
            this.shareEvent = (Event)Delegate.Combine(this.shareEvent, value);
        }
        remove
        {
            this.shareEvent = (Event)Delegate.Remove(this.shareEvent, value);
        }
    }

    /// <summary>
    /// ReadPixels copies from the active render target, which is the screen when none is set. RGB24
    /// drops alpha, and no mipmaps are made. Apply uploads the pixels. The returned texture belongs
    /// to the caller, who must destroy it.
    /// </summary>
    public Texture2D GetScreenshot()
    {
        int width = Screen.width;
        int height = Screen.height;
        Texture2D screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);
        screenshot.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);
        screenshot.Apply();
        return screenshot;
    }

    /// <summary>
    /// Destroys the capture as soon as ShareMedia returns, so no texture is kept between calls.
    /// </summary>
    public void ShareScreenshot()
    {
        Texture2D screenshot = this.GetScreenshot();
        this.ShareMedia(screenshot);
        UnityEngine.Object.Destroy(screenshot);
    }

    public void ShareScreenshot(string message)
    {
        Texture2D screenshot = this.GetScreenshot();
        this.ShareMedia(message, screenshot);
        UnityEngine.Object.Destroy(screenshot);
    }

    /// <summary>
    /// Shares text only, with empty title and pattern, and raises the generic onShare event.
    /// </summary>
    public void ShareMedia(string message)
    {
        AndroidSocialGate.StartShareIntent(string.Empty, message, string.Empty);
        this.shareEvent();
    }

    public void ShareMedia(Texture2D texture)
    {
        AndroidSocialGate.StartShareIntent(string.Empty, string.Empty, texture, string.Empty);
        this.shareEvent();
    }

    public void ShareMedia(string message, Texture2D texture)
    {
        AndroidSocialGate.StartShareIntent(string.Empty, message, texture, string.Empty);
        this.shareEvent();
    }

    public void ShareTwitter(string title, string message)
    {
        AndroidSocialGate.StartShareIntent(title, message, TwitterPattern);
        this.shareTwitter();
    }

    public void ShareTwitter(string title, string message, Texture2D texture)
    {
        AndroidSocialGate.StartShareIntent(title, message, texture, TwitterPattern);
        this.shareTwitter();
    }

    public void ShareFacebook(string title, string message)
    {
        AndroidSocialGate.StartShareIntent(title, message, FacebookPattern);
        this.shareFacebook();
    }

    public void ShareFacebook(string title, string message, Texture2D texture)
    {
        AndroidSocialGate.StartShareIntent(title, message, texture, FacebookPattern);
        this.shareFacebook();
    }

    /// <summary>
    /// Sends only the image, with an empty title and message.
    /// </summary>
    public void ShareInstagram(Texture2D texture)
    {
        AndroidSocialGate.StartShareIntent(string.Empty, string.Empty, texture, InstagramPattern);
        this.shareInstagram();
    }

    public void ShareInstagram(string title, string message, Texture2D texture)
    {
        AndroidSocialGate.StartShareIntent(title, message, texture, InstagramPattern);
        this.shareInstagram();
    }

    /// <summary>
    /// Google Plus uses its own gate call, with a null texture for text-only posts.
    /// </summary>
    public void ShareGooglePlus(string message)
    {
        AndroidSocialGate.StartGooglePlusShare(message, null);
        this.shareGooglePlus();
    }

    public void ShareGooglePlus(string message, Texture2D texture)
    {
        AndroidSocialGate.StartGooglePlusShare(message, texture);
        this.shareGooglePlus();
    }

    /// <summary>
    /// The overload without a texture passes null as the attachment.
    /// </summary>
    public void ShareMail(string title, string message, string subject, string recipients)
    {
        AndroidSocialGate.SendMail(title, message, subject, recipients, null);
        this.shareMail();
    }

    public void ShareMail(string title, string message, string subject, string recipients, Texture2D texture)
    {
        AndroidSocialGate.SendMail(title, message, subject, recipients, texture);
        this.shareMail();
    }

    /// <summary>
    /// Empty, so injection alone readies this controller.
    /// </summary>
    [PostConstruct]
    public void PostConstruct()
    {
    }
}
