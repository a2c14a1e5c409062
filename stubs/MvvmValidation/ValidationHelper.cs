// Replacement for MvvmValidation: holds validation rules keyed by target (a property name) and runs them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace MvvmValidation
{
    /// <summary>
    /// Handle of an added rule, for RemoveRule.
    /// </summary>
    public interface IValidationRule
    {
    }

    public class ValidationHelper
    {
        private readonly List<Rule> _rules = new List<Rule>();

        public IValidationRule AddRule(string target, Func<RuleResult> validateDelegate)
            => Add(validateDelegate, target);

        /// <summary>
        /// A rule over two targets; its error is reported under both.
        /// </summary>
        public IValidationRule AddRule(string target1, string target2, Func<RuleResult> validateDelegate)
            => Add(validateDelegate, target1, target2);

        public IValidationRule AddRule(Expression<Func<object>> targetExpression, Func<RuleResult> validateDelegate)
            => Add(validateDelegate, PropertyName(targetExpression));

        /// <summary>
        /// Fails when the value is null or a blank string.
        /// </summary>
        public IValidationRule AddRequiredRule(Expression<Func<object>> propertyExpression, string errorMessage)
        {
            var getValue = propertyExpression.Compile();
            return Add(() =>
            {
                var value = getValue();
                return RuleResult.Assert(value != null && !(value is string text && string.IsNullOrWhiteSpace(text)), errorMessage);
            }, PropertyName(propertyExpression));
        }

        public void RemoveRule(IValidationRule rule)
        {
            lock (_rules)
            {
                _rules.Remove(rule as Rule);
            }
        }

        public void RemoveAllRules()
        {
            lock (_rules)
            {
                _rules.Clear();
            }
        }

        /// <summary>
        /// Runs only the rules of this target.
        /// </summary>
        public ValidationResult Validate(string target) => Run(rule => rule.Targets.Contains(target));

        public ValidationResult ValidateAll() => Run(rule => true);

        private IValidationRule Add(Func<RuleResult> validateDelegate, params string[] targets)
        {
            var rule = new Rule { Targets = targets, Validate = validateDelegate };
            lock (_rules)
            {
                _rules.Add(rule);
            }
            return rule;
        }

        /// <summary>
        /// The rules run outside the lock, so a rule may itself add or remove rules.
        /// </summary>
        private ValidationResult Run(Func<Rule, bool> selects)
        {
            Rule[] rules;
            lock (_rules)
            {
                rules = _rules.Where(selects).ToArray();
            }

            var errors = new List<ValidationError>();
            foreach (var rule in rules)
            {
                var result = rule.Validate();
                if (!result.IsValid)
                {
                    errors.AddRange(rule.Targets.Select(target => new ValidationError(result.ErrorText, target)));
                }
            }
            return new ValidationResult(errors);
        }

        /// <summary>
        /// The name of the last member: () => Address.City gives "City".
        /// </summary>
        private static string PropertyName(Expression<Func<object>> expression)
        {
            var body = expression.Body is UnaryExpression convert ? convert.Operand : expression.Body;
            if (body is MemberExpression member)
            {
                return member.Member.Name;
            }
            throw new ArgumentException("The target must be a property or field: " + expression, nameof(expression));
        }

        private class Rule : IValidationRule
        {
            public string[] Targets;
            public Func<RuleResult> Validate;
        }
    }
}
