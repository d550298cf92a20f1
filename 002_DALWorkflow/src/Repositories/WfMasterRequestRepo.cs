using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;

namespace DAL.Workflow.Repositories
{
    public class WfMasterRequestRepo : Repository<WfMasterRequest>
    {
        public WfMasterRequestRepo(WorkflowContext context) : base(context)
        {
        }

        /// <summary>
        /// Requests with their helpdesk row and their signatures.
        /// </summary>
        public IQueryable<WfMasterRequest> GetWithDetailsQueryable()
        {
            return _context.WfMasterRequests.Include(x => x.HelpdeskRequestNavigation).Include(x => x.WfMasterRequestsSignatures);
        }

        public IQueryable<WfMasterRequestsSignature> GetSignaturesQueryable()
        {
            return _context.Set<WfMasterRequestsSignature>();
        }

        public void RemoveSignatures(WfMasterRequest request)
        {
            _context.RemoveRange(request.WfMasterRequestsSignatures);
        }

        /// <summary>
        /// Removes the request with its signatures and its helpdesk row.
        /// </summary>
        public void RemoveWithDetails(WfMasterRequest request)
        {
            RemoveSignatures(request);
            if (request.HelpdeskRequestNavigation != null)
                _context.Remove(request.HelpdeskRequestNavigation);
            Remove(request);
        }

        /// <summary>
        /// Copies the signer path of the request's type into its signatures, the first signer
        /// holding the turn.
        /// </summary>
        public void AddSignatures(WfMasterRequest request)
        {
            request.WfMasterRequestsSignatures = _context.WfSignaturePaths.Where(x => x.RequestTypeCode == request.RequestTypeCode)
                .OrderBy(x => x.SignatureOrder).AsEnumerable()
                .Select((x, i) => new WfMasterRequestsSignature { UserCode = x.UserCode, SignatureOrder = x.SignatureOrder, Turn = i == 0 ? 1 : 0 })
                .ToList();
        }

        /// <summary>
        /// When mails are on, queues one for the mail program telling the signer who holds the
        /// turn that the request waits for them.
        /// </summary>
        public void AddEmailNotification(WfMasterRequest request, SendMailData sendMailData)
        {
            var turn = request.WfMasterRequestsSignatures.FirstOrDefault(x => x.Turn == 1);
            if (sendMailData == null || !sendMailData.IsSendMail || turn == null)
                return;
            _context.EmailNotifications.Add(new EmailNotification
            {
                RequestTypeCode = request.RequestTypeCode,
                NotificationDate = DateTime.Now,
                PendingCount = 1,
                SendToUserCode = turn.UserCode,
                SendToLevel = 1,
                PendingForSent = true,
                RequestCodes = request.MasterRequestCode.ToString()
            });
        }
    }
}
