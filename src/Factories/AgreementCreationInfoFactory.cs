/*
 * Builds the request body for a new e-signature agreement from an order and a library document id:
 * one template file, one signer taken from the customer's email, the order's UaUserId as external
 * id, a draft state, a 30-day expiry and all email notifications switched on.
 */
using System;
using System.Collections.Generic;
using Fennorio.AdobeSign.Interfaces;
using Fennorio.AdobeSign.Lib;
using Fennorio.AdobeSign.Model.Agreement;

namespace Fennorio.AdobeSign.Factories {
  public class AgreementCreationInfoFactory {
    public static AgreementCreationInfo Create(IOrderInfoModel orderInfoModel, string libraryDocumentId) {
      var fileInfos = new List<FileInfo>() { new FileInfo() { LibraryDocumentId = libraryDocumentId } };

      // Throws NullReferenceException if orderInfoModel or its CustomerInfo is null.
      var memberInfoList = new List<ParticipantSetMemberInfo>() { new ParticipantSetMemberInfo() { Email = orderInfoModel.CustomerInfo.Email } };
      var participantSetsInfo = new List<ParticipantSetInfo>() { new ParticipantSetInfo() { MemberInfos = memberInfoList, Order = 1, Role = "SIGNER" } };

      var agreementCreationInfo = new AgreementCreationInfo() { FileInfos = fileInfos, Name = "NORROTRO - Retail Installment Contract (RIC)", ParticipantSetsInfo = participantSetsInfo, SignatureType = "ESIGN" };

      agreementCreationInfo.ExternalId = new ExternalId { Id = orderInfoModel.UaUserId.ToString() };
      agreementCreationInfo.State = Constants.AgreementStates.DRAFT;
      // The "s" format gives a sortable UTC time with no zone marker, so a literal Z is appended,
      // giving the shape yyyy-MM-ddTHH:mm:ssZ.
      agreementCreationInfo.ExpirationTime = DateTime.UtcNow.AddDays(30).ToString("s") + "Z";
      agreementCreationInfo.EmailOption = new EmailOption() { SendOptions = new SendOptions() { CompletionEmails = "ALL", InFlightEmails = "ALL", InitEmails = "ALL" } };
      return agreementCreationInfo;
    }
  }
}
