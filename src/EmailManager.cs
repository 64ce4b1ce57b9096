/*
 * Emails test reports from background threads. One message sums up the player's progress from the
 * live game state, and the other carries an error text. Every send uses the SMTP client that
 * Intialize builds once, so Intialize must run before either Start method. Each Start method
 * spawns a new thread that builds a MailMessage, sends it, discards any failure and disposes the
 * message.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Threading;

namespace CynoNix
{
    public static class EmailManager
    {

        /// <summary>
        /// Shared by every sending thread; it stays null until Intialize runs.
        /// </summary>
        private static SmtpClient client;
        private static readonly object sendLock = new object();
        public static bool initialized = false;

        public static void Intialize()
        {
            client = new SmtpClient();
            // Port 587 together with EnableSsl makes SmtpClient upgrade the connection with
            // STARTTLS before it sends the credentials.
            client.Port = int.Parse(Environment.GetEnvironmentVariable("CYNONIX_SMTP_PORT") ?? "587");
            client.EnableSsl = true;
            client.DeliveryMethod = SmtpDeliveryMethod.Network;
            client.UseDefaultCredentials = false;
            client.Credentials = new NetworkCredential("demo.reports@studio.example", "YOUR_SMTP_PASSWORD");
            // Timeout is in milliseconds, so a send blocks its thread for at most 20 seconds
            // before throwing, and the catch blocks then swallow that exception.
            client.Timeout = 20000;

            // CYNONIX_SMTP_HOST and CYNONIX_SMTP_PORT point the reports at another server, such as a
            // local stand-in; by default they go to this one.
            client.Host = Environment.GetEnvironmentVariable("CYNONIX_SMTP_HOST") ?? "smtp.gmail.com";


            initialized = true;

        }

        public static void StartSendDemoStatsMail()
        {

            // The thread is not marked as background, so it keeps the process alive until the send
            // finishes or times out, even after the game closes.
            Thread newThread = new Thread(SendDemoStatsMail);

            newThread.Start();

        }

        /// <summary>
        /// Returns the sending thread, so that a caller about to end the process can wait for it.
        /// </summary>
        public static Thread StartSendErrorMail(string err)
        {

            // The lambda captures err, so the worker thread sends the text passed to this call.
            Thread newThread = new Thread(() => SendErrorEmail(err));

            newThread.Start();
            return newThread;

        }

        private static void SendDemoStatsMail()
        {

            MailMessage mail = new MailMessage("alpha_test_results@donotreply.example", "demo.reports@studio.example");

            // Removing slashes, colons and spaces from the string form of the save creation time
            // turns it into one unbroken token, so every report from the same save carries the
            // same ID.
            mail.Subject = "SDD CH1 Demo Results (ID: " + Game1.g.saveData.initialSaveCreateTime.ToString().Replace("/", "").Replace(":", "").Replace(" ", "") + ")";
            // Any exception from the send, a timeout included, is discarded and the report is lost
            // without notice; the finally block still disposes the message.
            try
            {
                // The body is formatted on the worker thread, so it reflects the game state at the
                // moment this thread runs.
                mail.Body = FormatStatsEmail();

                lock (sendLock)
                    client.Send(mail);
            }
            catch (Exception)
            {
            }
            finally
            {
                mail.Dispose();
                
            }

        }

        private static void SendErrorEmail(string err)
        {

            MailMessage mail = new MailMessage("alpha_test_results@donotreply.example", "demo.reports@studio.example");

            mail.Subject = "SDD CH1 Demo ERROR!";
            mail.Body = err ;

            try
            {

                lock (sendLock)
                    client.Send(mail);
            }
            catch (Exception)
            {
            }
            finally
            {
                mail.Dispose();

            }

        }

        private static string FormatStatsEmail()
        {

            Game1 g = Game1.g;
            Player p = g.Player;


            // The report is built by concatenation in fixed sections: stats, equipment, skills,
            // loot, completed quests, current quests and then play time.
            string emailText = "Game Info: \n\n";

            //Player Stats
            emailText += "Player Stats--------\n" +
            "Level: " + p.Level + "\n" +
            "Popularity: " + p.Karma + "\n" +
            "Experience: " + p.Experience + "\n" +
            "Skill EXP: " + p.SkillExperience + "\n" +
            "Textbooks: " + p.Textbooks + "\n" +
            "Money: " + p.Money + "\n" +
            "Stength: " + p.totalStrength + "\n" +
            "Defense: " + p.totalDefense + "\n" +
            "Health: " + p.totalMaxHealth + "\n" +
            "Silver Key: " + p.SilverKeys + "\n";


            // Equipment

            emailText += "\nEquipment--------\n";

            if (p.EquippedAccessory != null)
                emailText += p.EquippedAccessory.Name + " Equipped\n";
            if (p.SecondAccessory != null)
                emailText += p.SecondAccessory.Name + " Equipped\n";
            // Each owned collection is walked as key/value pairs and only the key is written, one
            // per line, after the equipped items of that slot.
            for (int i = 0; i < p.OwnedAccessories.Count ; i++)
            {

                emailText += p.OwnedAccessories.ElementAt(i).Key + "\n";

            }
            emailText += "\n";

            if (p.EquippedWeapon != null)
                emailText += p.EquippedWeapon.Name + " Equipped\n";
            if (p.SecondWeapon != null)
                emailText += p.SecondWeapon.Name + " Equipped\n";
            for (int i = 0; i < p.OwnedWeapons.Count; i++)
            {

                emailText += p.OwnedWeapons.ElementAt(i).Key + "\n";

            }
            emailText += "\n";
            if (p.EquippedHat != null)
                emailText += p.EquippedHat.Name + " Equipped\n";
            for (int i = 0; i < p.OwnedHats.Count; i++)
            {

                emailText += p.OwnedHats.ElementAt(i).Key + "\n";

            }
            emailText += "\n";

            if (p.EquippedHoodie != null)
                emailText += p.EquippedHoodie.Name + " Equipped\n";
            for (int i = 0; i < p.OwnedHoodies.Count; i++)
            {

                emailText += p.OwnedHoodies.ElementAt(i).Key + "\n";

            }
            emailText += "\n";


            // Skills
            emailText += "\nSkill Stats--------\n";

            foreach (Skill s in p.LearnedSkills)
            {
                // Each skill becomes one line such as "Name / Rank: 2 / Equipped", where the last
                // part appears only for equipped skills.
                emailText += s.Name + " / Rank: " + s.SkillRank;
                if (s.Equipped)
                    emailText += " / Equipped";
                emailText += "\n";
            }

            emailText += "\nLoot--------\n";

            for (int i = 0; i < p.EnemyDrops.Count; i++)
            {

                // Each drop writes its key and its value, so a pair whose value is 3 yields "key :
                // 3".
                emailText += p.EnemyDrops.ElementAt(i).Key + " : " + p.EnemyDrops.ElementAt(i).Value + "\n";

            }



            emailText += "\nQuests Complete--------\n";

            // Only the current chapter's completed side quests are listed, by key.
            for (int i = 0; i < g.CurrentChapter.CompletedSideQuests.Count; i++)
            {

                emailText += g.CurrentChapter.CompletedSideQuests.ElementAt(i).Key + "\n";

            }

            emailText += "\nCurrent Quests--------\n";

            for (int i = 0; i < g.CurrentQuests.Count; i++)
            {

                emailText += g.CurrentQuests[i].QuestName + "\n";

            }


            //Time
            emailText += "\nTime Played: " + Game1.gameTimeDataWithoutPause.TotalGameTime.ToString();

            // The text ends with the TotalGameTime of Game1.gameTimeDataWithoutPause and has no
            // trailing newline.
            return emailText;
        }




    }
}
