// Stand-in for the Xamarin.Facebook Android SDK binding (Xamarin.Facebook, .Share.Model,
// .Share.Widget, .Internal): the callback interface, the share content builders and the share
// dialog. A social service: the dialog prints what it was asked to share; when the phone's
// setting says it does not open (Phone.FacebookShareDialog false), showing it throws.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using StandIn;

namespace Xamarin.Facebook
{
    /// <summary>Hears how a Facebook request ended.</summary>
    public interface IFacebookCallback
    {
        void OnCancel();

        void OnError(FacebookException error);

        void OnSuccess(Java.Lang.Object result);
    }

    /// <summary>A Facebook error.</summary>
    public class FacebookException : Java.Lang.Object
    {
    }
}

namespace Xamarin.Facebook.Internal
{
    /// <summary>The SDK's internal strings.</summary>
    public class FacebookSdkStrings : Java.Lang.Object
    {
    }
}

namespace Xamarin.Facebook.Share.Model
{
    /// <summary>What can be shared.</summary>
    public abstract class ShareContent : Java.Lang.Object
    {
    }

    /// <summary>A link to share.</summary>
    public class ShareLinkContent : ShareContent
    {
        /// <summary>Builds it.</summary>
        public class Builder : Java.Lang.Object
        {
        }
    }

    /// <summary>An Open Graph object: its properties.</summary>
    public class ShareOpenGraphObject : Java.Lang.Object
    {
        internal Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();

        /// <summary>Builds it.</summary>
        public class Builder : Java.Lang.Object
        {
            readonly ShareOpenGraphObject built = new ShareOpenGraphObject();

            public Builder PutString(string key, string value)
            {
                built.Properties[key] = value;
                return this;
            }

            public ShareOpenGraphObject Build() => built;
        }
    }

    /// <summary>An Open Graph action on objects.</summary>
    public class ShareOpenGraphAction : Java.Lang.Object
    {
        internal string ActionType { get; private set; }

        internal Dictionary<string, ShareOpenGraphObject> Objects { get; } = new Dictionary<string, ShareOpenGraphObject>();

        /// <summary>Builds it.</summary>
        public class Builder : Java.Lang.Object
        {
            readonly ShareOpenGraphAction built = new ShareOpenGraphAction();

            public Builder SetActionType(string actionType)
            {
                built.ActionType = actionType;
                return this;
            }

            public Builder PutObject(string key, ShareOpenGraphObject value)
            {
                built.Objects[key] = value;
                return this;
            }

            public ShareOpenGraphAction Build() => built;
        }
    }

    /// <summary>Open Graph content: an action, previewed through one of its objects.</summary>
    public class ShareOpenGraphContent : ShareContent
    {
        internal string PreviewPropertyName { get; private set; }

        internal ShareOpenGraphAction Action { get; private set; }

        public override string ToString()
        {
            var shown = Action?.Objects.TryGetValue(PreviewPropertyName ?? "", out var o) == true ? o.Properties : new Dictionary<string, string>();
            return $"{Action?.ActionType} " + string.Join(", ", shown.Select(p => $"{p.Key}={p.Value}"));
        }

        /// <summary>Builds it.</summary>
        public class Builder : Java.Lang.Object
        {
            readonly ShareOpenGraphContent built = new ShareOpenGraphContent();

            public Builder SetPreviewPropertyName(string name)
            {
                built.PreviewPropertyName = name;
                return this;
            }

            public Builder SetAction(ShareOpenGraphAction action)
            {
                built.Action = action;
                return this;
            }

            public ShareOpenGraphContent Build() => built;
        }
    }
}

namespace Xamarin.Facebook.Share.Widget
{
    using Xamarin.Facebook.Share.Model;

    /// <summary>Facebook's share dialog.</summary>
    public class ShareDialog : Java.Lang.Object
    {
        public ShareDialog(Activity activity)
        {
        }

        public void Show(ShareContent content, Mode mode)
        {
            if (!Phone.FacebookShareDialog)
            {
                throw new InvalidOperationException("The share dialog does not open");
            }
            Phone.Print($"facebook share dialog ({mode}): {content}");
        }

        public enum Mode
        {
            Automatic,
            Web
        }
    }
}
