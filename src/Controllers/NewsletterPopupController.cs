/*
 * Exposes one POST action that records a GDPR newsletter consent entry for the current customer
 * and the given email. It always answers with an empty body.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Nop.Core;
using Nop.Core.Domain.Customers;
using Nop.Core.Domain.Gdpr;
using Nop.Services.Gdpr;
using ObneRia.Nop.Framework.Controllers;

namespace ObneRia.Nop.Plugins.NewsletterPopup.Controllers
{
    public class NewsletterPopupController : BasenorveRiaPublicController
    {
        private readonly GdprSettings _gdprSettings;
        private readonly IGdprService _gdprService;
        private readonly IWorkContext _workContext;
        
        public NewsletterPopupController(
            GdprSettings gdprSettings,
            IGdprService gdprService,
            IWorkContext workContext)
        {
            this._gdprSettings = gdprSettings;
            this._gdprService = gdprService;
            this._workContext = workContext;
        }
        
        [HttpPost]
        public IActionResult LogNewsletterGdprConsent(string email)
        {
            // Logs only when GDPR is on and newsletter consent logging is enabled; otherwise the
            // call does nothing. The response is the same either way, so the caller cannot tell
            // which happened.
            if (_gdprSettings.GdprEnabled && _gdprSettings.LogNewsletterConsent)
            {
                var customer = _workContext.CurrentCustomer;
                this._gdprService.InsertLog(new GdprLog
                {
                    CustomerId = customer.Id,
                    ConsentId = 0,
                    CustomerInfo = email,
                    RequestType = GdprRequestType.ConsentAgree,
                    RequestDetails = "Gdpr.Consent.Newsletter",
                    CreatedOnUtc = DateTime.UtcNow
                });
            }

            return Content("");
        }
    }
}
