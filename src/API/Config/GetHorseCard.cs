/*
 * Fetches horse galleries and horse cards and rebuilds four Database lists from the reply: the
 * yearling gallery, the mare gallery, the horse-card gallery and the horse-card list. Each list is
 * cleared before it is refilled, so repeated calls replace entries instead of duplicating them.
 * onSuccess runs only after all four lists are rebuilt.
 */
using UnityEngine;
using SimpleJSON;
using Data;

namespace API.Config
{
    public class GetHorseCard : APIBase
    {
        public System.Action onSuccess;

        public GetHorseCard(System.Action in_onSuccess)
        {
            onSuccess = in_onSuccess;
        }

        protected override string GetApiPath()
        {
            return "/config/horse/get";
        }

        protected override void OnAPICallback(string apiResult)
        {
            JSONNode data = JSON.Parse(apiResult);

            // Because the list is cleared first, an empty yearlingGalary array in the reply leaves
            // this list empty.
            Game.Database.instance._childGalaryList.Clear();
            JSONNode childGalaryList = data["yearlingGalary"];
            for (int i = 0; i < childGalaryList.Count; i++)
            {
                Game.Database.instance._childGalaryList.Add(new HorseGalaryData(childGalaryList[i].ToString()));
            }

            Game.Database.instance._breedGalaryList.Clear();
            JSONNode breedGalaryList = data["mareGalary"];
            for (int i = 0; i < breedGalaryList.Count; i++)
            {
                Game.Database.instance._breedGalaryList.Add(new HorseGalaryData(breedGalaryList[i].ToString()));
            }

            Game.Database.instance._horseCardGalaryList.Clear();
            JSONNode horseCardGalaryList = data["horseCardGalary"];
            for (int i = 0; i < horseCardGalaryList.Count; i++)
            {
                Game.Database.instance._horseCardGalaryList.Add(new HorseGalaryData(horseCardGalaryList[i].ToString()));
            }

            Game.Database.instance._horseCardList.Clear();
            JSONNode horseCardList = data["horseCard"];
            for (int i = 0; i < horseCardList.Count; i++)
            {
                HorseCardData horseCardData = new HorseCardData(horseCardList[i].ToString());
                Game.Database.instance._horseCardList.Add(horseCardData);
            }

            this.onSuccess.Invoke();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject) { }
    }
}
