/*
 * Stands in for the account service with canned data: one move record built in the constructor,
 * fixed security questions, a fixed token string, and short delays in place of network calls.
 * RegisterMove is the only method that changes state; it overwrites fields on the shared move
 * object and returns that same instance, so later callers see the latest values. Many members
 * throw NotImplementedException, so any flow reaching them fails at run time. Where a public
 * method and an explicit interface member share a name, calls made through IAccountService reach
 * the explicit one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Account;

namespace Galvifen.Freedom7.Mobile.Services.Mock.Account
{
    public class AccountServiceMock : IAccountService
    {
        /// <summary>
        /// Shared move record; RegisterMove mutates it in place and returns this same instance on
        /// every call rather than a copy.
        /// </summary>
        private MoveInfoModel _move;

        public AccountServiceMock()
        {
            // Origin and destination values set here are never changed by this class; COSDate
            // starts as the construction time until RegisterMove replaces it.
            _move = new MoveInfoModel()
            {
                FirstName = "John",
                LastName = "Smith",
                MoveNumber = "123456",
                COSDate = DateTime.Now,
                OriginCity = "Ottawa",
                OriginProvince = "Ontario",
                OriginCountry = "Canada",
                DestinationCity = "Toronto",
                DestinationProvince = "Ontario",
                DestinationCountry = "Canada"
            };
        }

        /// <summary>
        /// Completes at once; the true result is discarded because the declared return type is a
        /// plain Task.
        /// </summary>
        public Task ConfirmMove(string regToken, ConfirmMoveRegistrationModel confirmMoveRegModel)
        {
            return Task.FromResult(true);
        }

        public Task<bool> ConfirmMoveRegistrationAsync(ConfirmMoveRegistrationModel model)
        {
            return Task.FromResult(true);
        }

        public async Task<List<SecurityQuestionModel>> GetSecurityQuestions()
        {
            return await Task.FromResult(new List<SecurityQuestionModel>()
                    {
                        new SecurityQuestionModel()
                        {
                            // Id 0 is a placeholder entry rather than a real question; the real
                            // questions use ids 1 to 3.
                            SecurityQuestionId = 0,
                            SecurityQuestion = "Not Selected"
                        },
                        new SecurityQuestionModel()
                        {
                            SecurityQuestionId = 1,
                            SecurityQuestion = "What was your childhood nickname?"
                        },
                        new SecurityQuestionModel()
                        {
                            SecurityQuestionId = 2,
                            SecurityQuestion = "What is your oldest cousin's first and last name?"
                        },
                        new SecurityQuestionModel()
                        {
                            SecurityQuestionId = 3,
                            SecurityQuestion = "What is your youngest brother's birthday?"
                        }
                    });
        }

        public Task<string> RegisterEmail(string email)
        {
            // Returns the same fixed string whatever email is passed, so repeated registrations
            // all receive an identical value.
            return Task.FromResult("41229bd9-b07d-4730-8166-e62c8d1fdee2");
        }

        public Task<MoveInfoModel> RegisterMove(MoveInfoSendModel model)
        {
            // Only these four fields are copied from the send model; city, province and country
            // keep the constructor values.
            _move.COSDate = model.COSDate;
            _move.FirstName = model.FirstName;
            _move.LastName = model.LastName;
            _move.MoveNumber = model.MoveNumber;
            return Task.FromResult(_move);
        }

        public async Task<ResetPasswordRequestModel> GetResetPasswordInfo()
        {
            var model = new ResetPasswordRequestModel()
            {
                Email = "test@mail.example",
                SecurityQuestion = "What is your pet's name?"
            };

            // The 250 ms delay makes the call complete asynchronously, so callers exercise their
            // awaiting path.
            await Task.Delay(250);

            return model;
        }

        public async Task ResetPassword(ResetPasswordModel model)
        {
            await Task.Delay(250);
        }

        public async Task SendResetPasswordInfo(ForgotPasswordModel model)
        {
            await Task.Delay(250);
        }

        public Task<bool> SetupPassword(ConfirmMoveRegistrationModel model)
        {
            // Always reports false, so a caller branching on the result takes its failure path.
            return Task.FromResult(false);
        }

        public async Task<bool> ValidateEmailToken(string token)
        {
            // Accepts any token, including null or empty, once the delay has passed.
            await Task.Delay(250);
            return true;
        }

        /// <summary>
        /// Callers holding an IAccountService reach this throwing member; the public
        /// SendResetPasswordInfo above runs only through a class-typed reference.
        /// </summary>
        Task<string> IAccountService.SendResetPasswordInfo(ForgotPasswordModel model)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Unlike the string overload above, the overload taking a RegisterAccountModel throws.
        /// </summary>
        public Task<string> RegisterEmail(RegisterAccountModel model)
        {
            throw new NotImplementedException();
        }

        public Task<ResetPasswordRequestStep2Model> CheckConfirmationCode(ResetPasswordCheckModel model)
        {
            throw new NotImplementedException();
        }

        public Task<string> RequestPasswordReset(ForgotPasswordModel model)
        {
            throw new NotImplementedException();
        }

        public Task<bool> ResetPasswordRequestStep3(int id)
        {
            throw new NotImplementedException();
        }

        public Task<DTO.PRA.ConsentInfo> GetConsentInfo(int moveId)
        {
            throw new NotImplementedException();
        }

        public Task SubmitConsent(int moveId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The overload taking a MoveInfoSendModel throws, while the two-argument ConfirmMove above
        /// completes at once.
        /// </summary>
        public Task ConfirmMove(MoveInfoSendModel MoveInfo)
        {
            throw new NotImplementedException();
        }
    }
}
