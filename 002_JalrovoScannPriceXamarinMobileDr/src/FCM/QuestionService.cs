namespace Jalrovo.ScannPriceXamarin.Mobile.Droid.FCM
{
    using System;
    using Android.App;
    using Android.Content;
    using Jalrovo.ScannPriceXamarin.Model;
    using Jalrovo.ScannPriceXamarin.Service.WebAPI.Question;
    using Xamarin.Forms;

    /// <summary>
    /// Receives the answer buttons of a poll push: ACTION1 is answer A and ACTION2 answer B. The
    /// answer goes to the server and the poll's notification is taken away.
    /// </summary>
    [Service]
    public class QuestionService : IntentService
    {
        public const string ACTION1 = "ACTION1";
        public const string ACTION2 = "ACTION2";

        protected override void OnHandleIntent(Intent intent)
        {
            var answer = new QuestionAnswer
            {
                IDPesquisa = Convert.ToInt32(intent.GetStringExtra("IDPesquisa")),
                RespostaAouB = intent.Action == ACTION1 ? "A" : "B"
            };

            DependencyService.Get<IQuestionApi>().SaveQuestionAnswer(App.CurrentConfiguration.WebApiAddress, answer).Wait();
            ((NotificationManager)GetSystemService(NotificationService)).Cancel(intent.GetIntExtra("notificationID", 0));
        }
    }
}
