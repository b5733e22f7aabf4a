/*
 * Sends email off the caller's thread by turning each recipient into a SendEmailTask queued on a
 * ThreadPoolManager. A task calls the wrapped IAlertMailClient when the pool runs it, and an
 * exception from that call comes back through the pool's OnException and is re-raised as
 * OnFailedToSendEmail naming the recipient.
 */
using System;
using System.Collections.Generic;

using TurboVUi;
using GPSHandler;
using DBManagerLib;
using Shared;
using System.Net.Mail;

using System.Security;

using FileLogLib;

namespace SelvoRix
{
    public class AsyncEmailClient
    {
        readonly ThreadPoolManager<SendEmailTask> pool;
        readonly IAlertMailClient emailClient;

        public event Action<string/*message*/, Exception> OnFailedToSendEmail;

        public AsyncEmailClient(IAlertMailClient emailClient)
        {
            if (emailClient == null)
                throw new ArgumentNullException("Email client cannot be null");

            this.emailClient = emailClient;

            pool = new ThreadPoolManager<SendEmailTask>(1);
            pool.OnException += new ThreadPoolException<SendEmailTask>(pool_OnException);
        }

        public void SendEmail(string subject, string body, IEnumerable<string> recipients)
        {
            if (subject == null)
                throw new ArgumentNullException("email subject cannot be null");
            if (body == null)
                throw new ArgumentNullException("Email body cannot be null");
            if (recipients == null)
                throw new ArgumentNullException("Email recipients cannot be null");

            // All recipients are checked before any task is queued, so one null entry means
            // nothing is sent; the sequence is enumerated twice, so a lazy query runs twice.
            foreach (string recip in recipients)
                if (recip == null)
                    throw new ArgumentNullException("No email recipient can be null");

            foreach (string to in recipients)
            {
                // One task per address: three recipients mean three separate messages, each with
                // its own failure report.
                SendEmailTask task = new SendEmailTask(emailClient, to, subject, body);
                pool.AddTask(task);
            }
        }

        void pool_OnException(SendEmailTask task, Exception obj)
        {
            if (OnFailedToSendEmail != null)
                OnFailedToSendEmail("Failed to send email to " + task.To, obj);
        }
    }

    class SendEmailTask : Task
    {
        readonly IAlertMailClient emailClient;
        
        public string To { get; private set; }
        public string Subject { get; private set; }
        public string Body { get; private set; }

        /// <summary>
        /// Set by ForceCancel; Run checks it only before sending, so cancelling a send already in
        /// progress has no effect.
        /// </summary>
        bool cancel;

        public SendEmailTask(IAlertMailClient client, string to, string subject, string body)
        {
            emailClient = client;
            To = to;
            Subject = subject;
            Body = body;
            cancel = false;
        }

        public void ForceCancel()
        {
            cancel = true;
        }

        public bool IsCancelled()
        {
            return cancel;
        }

        public void Run()
        {
            if (!cancel)
                emailClient.SendMessage(To, Subject, Body);
        }

        /// <summary>
        /// Nothing to undo: the pool reports the failure through OnFailedToSendEmail.
        /// </summary>
        public void OnException(Exception e)
        {
        }
    }
}
